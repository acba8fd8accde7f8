/*
 * An empty class that has only a parameterless constructor and no other members.
 */
namespace SelteTec.Constants.Trending
{
    public class TimeOption
    {
        #region Constructor
        public TimeOption()
        {
        }

        #endregion
    }
}
