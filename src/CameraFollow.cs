/*
 * Moves and zooms the attached camera every frame. Each axis eases either toward objectToFollow
 * minus the offset recorded in Start or toward relativeToObject's coordinate on that axis. Field
 * of view blends toward relativeFOV, and the rotation turns toward relativeToObject's rotation.
 * Reset snaps the camera to the pose of the object named Main Camera.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform relativeToObject;
    public float relativeFOV;
    public GameObject objectToFollow;
    public bool followZ;
    public bool followY;
    public bool followX;
    private Vector3 velocity = Vector3.zero;
    private float fovVelocity = 0;

    private float distanceY;
    private float distanceX;
    private float distanceZ;

    private Coroutine follow;

    // Use this for initialization
    public void Start()
    {
        // Offsets are taken once, so they keep the layout the two objects had at startup; for
        // example, a followed x of 5 and a reference x of 2 give a distanceX of 3, and when the
        // object later reaches x 10 the camera eases toward x 7.
        distanceX = objectToFollow.transform.position.x - relativeToObject.position.x;
        distanceY = objectToFollow.transform.position.y - relativeToObject.position.y;
        distanceZ = objectToFollow.transform.position.z - relativeToObject.position.z;
    }


    // Update is called once per frame
    public void Update()
    {
        if (followX)
        {
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(objectToFollow.transform.position.x - distanceX, transform.position.y, transform.position.z), ref velocity, 1.0f);
        }
        else
        {
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(relativeToObject.position.x, transform.position.y, transform.position.z), ref velocity, 1.0f);
        }
        
        if (followY)
        {
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(transform.position.x, objectToFollow.transform.position.y - distanceY, transform.position.z), ref velocity, 1.0f);
        }
        else
        {
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(transform.position.x, relativeToObject.position.y, transform.position.z), ref velocity, 1.0f);
        }

        if (followZ)
        {
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(transform.position.x, transform.position.y, objectToFollow.transform.position.z - distanceZ), ref velocity, 1.0f);
        }
        else
        {
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(transform.position.x, transform.position.y, relativeToObject.position.z), ref velocity, 1.0f);
        }

        // A smooth time of 2.0 makes zoom settle more slowly than the 1.0 used for position.
        GetComponent<Camera>().fieldOfView = Mathf.SmoothDamp(GetComponent<Camera>().fieldOfView, relativeFOV, ref fovVelocity, 2.0f);

        // The camera turns at most 0.1 degrees per frame, so a large rotation gap takes many
        // frames to close.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, relativeToObject.transform.rotation, 0.1f);
    }

    public void Reset()
    {
        // Unity also calls a method named Reset in the editor when the component is added or
        // reset, and that call also needs an active object named Main Camera.
        transform.position = GameObject.Find("Main Camera").transform.position;
        transform.rotation = GameObject.Find("Main Camera").transform.rotation;
    }


}
