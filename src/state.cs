namespace Boogeyman
{
    /// <summary>
    /// MIROVIA is the studio catalogue; the members have implicit values running from zero upward.
    /// </summary>
    enum state
    {
        Load,
        Title,
        Play,
        Help,
        MIROVIA,
        Splash,
        Highscores
    }
}
