/*
 * A pin with physics switched on at Start that, each frame while a down check is pending, fires
 * its own OnPinDown once the pin is down, marks it down and stops the fall timer; when no check is
 * pending, a kinematic rigidbody triggers Reset.
 */
using UnityEngine;
using System;

public class ArcadePin : Pin
{
    new public event Action OnPinDown;

    protected override void Start()
    {
        base.Start();

        if (rigidbody)
        {
            rigidbody.isKinematic = false;
        }
    }


    protected override void Update()
    {
        if (_testPinDown)
        {
            if (IsPinDown())
            {
                if (_controller && OnPinDown != null)
                {
                    OnPinDown();
                }
                _testPinDown = false;
                _down = true;
                _startTimer = false;
            }
        }
        else
        {
            if (rigidbody.isKinematic)
            {
                Reset();
            }
        }

        if (_startTimer)
        {
            _fallingTime += Time.deltaTime;
        }
    }
}
