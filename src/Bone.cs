/*
 * Counts taps on the bone and, when the object named "Dog" collides with it, destroys the bone and
 * shows the return screen through Logic_Test10.
 */
using UnityEngine;

public class Bone : MonoBehaviour
{
    public Logic_Test10 lt10;

    private void OnMouseDown()
    {
        lt10.SumBoneTouch();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.name == "Dog")
        {
            Destroy(this.gameObject);
            lt10.ReturnTablet();
        }
    }
}
