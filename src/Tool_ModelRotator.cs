/*
 * While AutoRotate is true, turns the object each frame by Speedx, Speedy and Speedz degrees per
 * second about its own axes.
 */
using UnityEngine;

public class Tool_ModelRotator : MonoBehaviour {

    public float Speedx;
    public float Speedy;
    public float Speedz;
    private Transform trans;

    public bool AutoRotate = true;

    void Start() {
        trans = gameObject.transform;
    }

    void Update() {

        if (false == AutoRotate) return;
        float x = Speedx * Time.deltaTime;
        float y = Speedy * Time.deltaTime;
        float z = Speedz * Time.deltaTime;
        trans.Rotate(x, y, z);
    }

    /// <summary>
    /// These methods are private, so other objects can reach them only by name, as SendMessage
    /// does.
    /// </summary>
    void StartRotation()
    {
        AutoRotate = true;
    }

    void StartRotationWithNewAngle(float x, float y, float z)
    {
        Speedx = x;
        Speedy = y;
        Speedz = z;
        AutoRotate = true;
    }

    void StopRotation()
    {
        AutoRotate = false;
    }
}
