/*
 * Adds each Update's dt to a timer and calls Terminate once it reaches duration, so a zero
 * duration ends on the first Update. Reset zeroes the timer and calls ResetTerminateCallback,
 * while SetDuration leaves the timer alone.
 */
using Xenon;

public class WaitTimeProcess : Process, IPoolable
{
    private float timer = 0;
    protected float duration = 0;

    public WaitTimeProcess(float _duration)
    {
        this.duration = _duration;
        this.timer = 0;
    }

    public void SetDuration(float _duration)
    {
        this.duration = _duration;
    }

    public override void Update(float dt)
    {
        this.timer += dt;
        if (this.timer >= this.duration)
        {

            this.Terminate();
        }
    }

    public override void OnBegin()
    {
    }

    public override void OnTerminate()
    {
    }


    public void Reset()
    {
        this.timer = 0;
        this.ResetTerminateCallback();
    }
}
