/*
 * A two-leaf gate stays closed until the player comes within distance. Its leaves then slide in
 * local space toward targets picked at random in Init and stop once the right leaf is within 1
 * unit.
 */
using UnityEngine;

public class GateObst : MonoBehaviour
{
    public GameObject gateL;
    public GameObject gateR;

    public float speed = 5;

    public bool wait = true;
    public float distance = 30;

    public enum OpenType
    {
        left, right, both
    }

    public OpenType actualType = OpenType.both;

    public bool open = false;

    private Vector3 posGoToL;
    private Vector3 posGoToR;

    public void Init()
    {
        wait = true;
        open = false;

        // Roughly a third each: both leaves to +30, both to -30, or split to -15 and +15.
        float random = Random.value;

        if(random < 0.33f)
        {
            actualType = OpenType.right;
            posGoToL = new Vector3(30, 0, 0);
            posGoToR = posGoToL;
        }
        else if(random < 0.66f)
        {
            actualType = OpenType.left;
            posGoToL = new Vector3(-30, 0, 0);
            posGoToR = posGoToL;
        }
        else
        {
            actualType = OpenType.both;
            posGoToL = new Vector3(-15, 0, 0);
            posGoToR = new Vector3(15, 0, 0);
        }

        gateR.transform.localPosition = Vector3.zero;
        gateL.transform.localPosition = Vector3.zero;

    }

    private void FixedUpdate()
    {
        if(open && !wait)
        {
            // Lerp moves each leaf a fixed share of its remaining gap every step, e.g. speed 5
            // with a 0.02 s step closes 10 percent.
            gateR.transform.localPosition = Vector3.Lerp(gateR.transform.localPosition, posGoToR, speed * Time.deltaTime);
            gateL.transform.localPosition = Vector3.Lerp(gateL.transform.localPosition, posGoToL, speed * Time.deltaTime);

            if(Vector3.Distance(posGoToR, gateR.transform.localPosition) < 1)
            {
                // With open and wait both false neither branch runs, so the gate stays put until
                // Init is called again.
                open = false;
            }
        }
        else if( !open && wait)
        {
            if(Vector3.Distance(CarsController.instance.player.transform.position, transform.position) < distance)
            {
                open = true;
                wait = false;
            }
        }
    }
}
