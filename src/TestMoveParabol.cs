using System.Collections;
using UnityEngine;

public class TestMoveParabol : MonoBehaviour
{
    public TypeThrow typeThrow = TypeThrow.THROW_HORIZONTAL;

    public float              maxHeight, angle;
    public Transform          Target;
    private float             maxDistance;
    private Vector3           playerPosition;
    /// <summary>
    /// directionSign is the horizontal direction sign. -1 sends the body toward negative x.
    /// </summary>
    private float             directionSign = -1;
    private Rigidbody2D rigi;

    private void Awake()
    {
        rigi = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Waits 2 s, then hands the move toward Target to ParabolaMovement with the set angle.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(2.0f);
        ParabolaMovement.Instance.MoveParabola(transform,transform.position,Target.position,angle,20f,0,false,()=>{

        });
    }

    void setAddForce()
    {
        playerPosition = Target.position;

        //y précis mais x pas bon
        float height = Mathf.Abs(transform.position.y - playerPosition.y);
        float distance = Mathf.Abs(transform.position.x - playerPosition.x);
        float gravity = Physics2D.gravity.magnitude;
        // A horizontal launch falls height h in sqrt(2h/g), so Vx = d*sqrt(g/(2h)). With g 9.81, d
        // 4 and h 2, Vx is about 6.26. Equal y values give a zero divisor.
        float Vx = Mathf.Sqrt(gravity * Mathf.Pow(distance, 2) / (2 * height));

        rigi.velocity = new Vector2(directionSign * Vx, 0);
    }

    void ThrowSlant()
    {
        //x précis mais y pas bon
        maxDistance = Mathf.Abs(transform.position.x - Target.position.x);
        float gravity = Physics2D.gravity.magnitude;

        // maxDistance = 2* Vxi* Vyi / g
        // maxHeight = Vyi^2 / 2g
        //
        // tinh Vxi, Vyi =>  Vxi = maxDistance / 2* Vyi / g
        //                   maxHeight = (Vyi*Vyi)*g / 2g = (Vyi*Vyi) / 2;
        //                   Vyi = Mathf.Sqrt(2*g*maxHeight)
        //                   Vxi = maxDistance / 2* Vyi / g;

        var Vyi = Mathf.Sqrt(2 * gravity * maxHeight);
        // Time to come back to launch height is 2*Vyi/g. With g 9.81 and maxHeight 2, Vyi is about
        // 6.26 and time about 1.28 s, so a distance of 5 gives Vxi about 3.92.
        float time = 2 * Vyi / gravity;
        float Vxi = maxDistance / time;

        rigi.velocity = new Vector2(directionSign * Vxi, Vyi);


    }
}
