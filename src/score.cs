/*
 * Holds one score entry: a player name, point total and level.
 */
namespace Boogeyman
{
    public class score
    {
        public string Name;
        public int Score;
        public int Level;
    }
}
