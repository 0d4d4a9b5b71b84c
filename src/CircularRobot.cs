/*
 * Moves a robot on a flat circle around the pivot. OnStart takes the radius and start angle from
 * the robot's offset to the pivot and keeps the start height. Each OnUpdate then advances the
 * angle and rebuilds x and z from the pivot's current position.
 */
using UnityEngine;

public class CircularRobot : Robot
{
    public Transform pivot;
    public float angularSpeed = 90;
    // 1 counterclockwise. -1 clockwise
    public int direction = 1;
    private float radius;
    private float angle;
    private Vector3 mPos;
    float angularSpeedRads;

    public override void OnStart()
    {
        base.OnStart();
        mPos = new Vector3();
        mPos.y = transform.position.y;
        Vector3 diff = transform.position - pivot.position;
        radius = diff.magnitude;
        // Atan2(z, x) puts angle 0 on +x to match the Cos/Sin pair in OnUpdate; e.g. an offset of
        // (0, 0, 2) gives radius 2 and angle π/2.
        angle = Mathf.Atan2(diff.z, diff.x);

        // Stored in radians per second with the sign of direction, so a direction of -1 turns
        // clockwise.
        angularSpeedRads = direction * angularSpeed * Mathf.Deg2Rad;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        angle += angularSpeedRads * Time.deltaTime;
        mPos.x = pivot.position.x + Mathf.Cos(angle) * radius;
        mPos.z = pivot.position.z + Mathf.Sin(angle) * radius;
        transform.position = mPos;
    }
}
