/*
 * Lets the player drag the dog with the mouse or a finger. While the dog is held, each physics
 * step sets its Rigidbody2D velocity toward the pointer's world position, scaled by speed; once
 * released, the velocity is held at zero. Each press is counted on Logic_Test10, and so is each
 * release more than 0.35 world units from where the press began.
 */
using UnityEngine;

public class Dog : MonoBehaviour
{
    public float speed;
    public Logic_Test10 lt10;

    private bool dedo;
    private Vector2 dedoPos, startPos;

    private void OnMouseDown()
    {
        dedo = true;
        lt10.SumDogTouch();
        startPos = new Vector2(transform.position.x, transform.position.y);
    }

    private void OnMouseUp()
    {
        dedo = false;
        Vector2 actPos = new Vector2(transform.position.x, transform.position.y);
        // Distance is measured in a straight line from the press to the release, so dragging the
        // dog away and back to its start counts as no move.
        if ((actPos - startPos).magnitude > 0.35f)
        {
            lt10.SumMovesTouch();
        }
    }

    private void FixedUpdate()
    {
        if (dedo)
        {
            Vector2 vel = Vector2.zero;
            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android the first touch stands in for the pointer; every other platform reads
                // the mouse position.
                Vector2 worldTouchPos = Input.touches[0].position;
                Vector3 posMouseMundo = Camera.main.ScreenToWorldPoint(new Vector3(worldTouchPos.x, worldTouchPos.y, 0f));
                vel = new Vector2(posMouseMundo.x, posMouseMundo.y) - new Vector2(transform.position.x, transform.position.y);
            }
            else
            {
                Vector3 posMouseMundo = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                vel = new Vector2(posMouseMundo.x, posMouseMundo.y) - new Vector2(transform.position.x, transform.position.y);
            }
            // The velocity grows with the distance to the pointer, so the dog slows as it nears
            // it; e.g. 2 units away with speed 5 gives 10 units per second.
            GetComponent<Rigidbody2D>().velocity = vel * speed;
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }
}
