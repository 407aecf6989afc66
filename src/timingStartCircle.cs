/*
 * Only the first timingStart call on an instance reaches the timing game controller's circleSet;
 * later calls do nothing.
 */
using UnityEngine;

public class timingStartCircle : MonoBehaviour
{
    bool state = false;
    public void timingStart()
    {
                if (state == false)
                {
                    timingGameController.instance.circleSet();
                    state = true;
                }
    }
}
