namespace FenviDor.Hmi.Components.Parts.SwitchChangePart
{
    public enum ActionType
    {
        /// <summary>
        /// Down is 0 and Up is 1; these values must not change.
        /// </summary>
        Down=0,                //按下
        Up=1,                    //放开
        None=2                  // no action (a task button, 027's SwitchChangeBitViewModel)
    }
}
