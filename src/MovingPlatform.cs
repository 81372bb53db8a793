using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public GameObject platform;
    public Transform pointA, pointB;
    public float speed;
    Vector3 currentTarget;
    // Start is called before the first frame update
    void Start()
    {
        // Targets are read from the A and B transforms, so moving those points moves the route.
        currentTarget = pointB.position;
    }

    // Update is called once per frame
    void Update()
    {
        platform.transform.position = Vector3.MoveTowards(platform.transform.position, currentTarget, speed * Time.deltaTime);

        // MoveTowards lands exactly on its target once within one step, so these checks fire and
        // the platform reverses between A and B.
        if(platform.transform.position == pointB.position)
        {
            currentTarget = pointA.position;
        }
        if (platform.transform.position == pointA.position)
        {
            currentTarget = pointB.position;
        }
    }
}
