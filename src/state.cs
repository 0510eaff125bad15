namespace Boogeyman
{
    /// <summary>
    /// SDG is named as it stands; the members have implicit values running from zero upward.
    /// </summary>
    enum state
    {
        Load,
        Title,
        Play,
        Help,
        SDG,
        Splash,
        Highscores
    }
}
