/*
 * Moves a Transform along a parabola to a randomly shifted target, one step per frame in a
 * coroutine, then snaps it there and runs the optional callback. One instance stays live, and
 * MoveParabola returns at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ParabolaMovement : MonoBehaviour
{
    public static ParabolaMovement Instance { get; private set; }


    /// <summary>
    /// Keeps the first instance; a later one removes only this component, not its GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void MoveParabola(Transform moveObject, Vector3 startPos, Vector3 targetPos, float firingAngle, float moveSpeed, float offset = 0, bool isMathTime = false, UnityAction callback = null)
    {
        StartCoroutine(SimulateProjectile(moveObject, startPos, targetPos, firingAngle, moveSpeed, offset, isMathTime, callback));
    }

    private IEnumerator SimulateProjectile(Transform moveObject, Vector3 startPos, Vector3 targetPos, float firingAngle, float moveSpeed, float offset, bool isMathTime, UnityAction callback)
    {
        // Made positive so Random.Range gets min ≤ max; only x and z are shifted, never y.
        if (offset < 0)
        {
            offset = -offset;
        }

        Vector3 targetPosition = targetPos;
        targetPosition.x += Random.Range(-offset, offset);
        targetPosition.z += Random.Range(-offset, offset);

        // Set Position
        moveObject.position = startPos;

        // Calculate distance to target
        float target_Distance = Vector3.Distance(startPos, targetPosition);

        // Calculate projectile_Velocity
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / moveSpeed);

        // Extract the X  Y componenent of the velocity
        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        // projectile_Velocity is v² from the range formula with moveSpeed acting as gravity: 10
        // units at 45° with moveSpeed 10 give 100, so Vx = Vy ≈ 7.07 and flight ≈ 1.41 s.
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        // Calculate flight time
        float flightDuration = target_Distance / Vx;
        if (isMathTime)
        {
            // Raises the shared wait time to this flight's duration, never lowers it.
            Singleton<GameController>.Instance.TimeWaitMaxToExcution = Singleton<GameController>.Instance.TimeWaitMaxToExcution > flightDuration ? Singleton<GameController>.Instance.TimeWaitMaxToExcution : flightDuration;
        }

        // Rotate projectile to face target
        Quaternion flightDirection = Quaternion.LookRotation(targetPosition - startPos);

        float elapse_time = 0;

        // A zero distance or zero angle makes flightDuration 0 or NaN, so the loop is skipped.
        while (elapse_time < flightDuration)
        {
            // Rotate projectile to face target
            moveObject.rotation = flightDirection;

            // Local-space step along flightDirection, with y following Vy minus moveSpeed·t; the
            // rotation is cleared afterwards so the object isn't left turned.
            moveObject.Translate(
                    0,
                    (Vy - (moveSpeed * elapse_time)) * Time.deltaTime,
                    Vx * Time.deltaTime
                );
            moveObject.rotation = Quaternion.identity;

            elapse_time += Time.deltaTime;

            yield return null;
        }

        // Frame steps rarely add up exactly, hence the snap.
        moveObject.position = targetPosition;

        if (callback != null)
        {
            callback();
        }
    }

}
