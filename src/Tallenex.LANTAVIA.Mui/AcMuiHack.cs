/*
 * An empty public class with no members or behavior.
 */
namespace Tallenex.LANTAVIA.Mui
{
	public class AcMuiHack
	{
	}
}
