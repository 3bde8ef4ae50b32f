namespace FenviDor.Hmi.Main
{
    /// <summary>
    /// Bounds shared by the alarm actions: the e-mail receiver groups are numbered 1 to 32, as 058's
    /// e-mail settings number them.
    /// </summary>
    public static class ActionGlobals
    {
        public const int GroupMinimum = 1;

        public const int GroupMaximum = 32;
    }
}
