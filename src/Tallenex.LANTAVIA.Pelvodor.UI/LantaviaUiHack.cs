
namespace Tallenex.LANTAVIA.Pelvodor.UI
{
    /// <summary>
    /// Holds no state and does no work; constructing it has no effect.
    /// </summary>
    public class LantaviaUiHack
    {
        public LantaviaUiHack()
        {
        }
    }
}
