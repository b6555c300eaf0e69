/*
 * An empty public class with only a parameterless constructor and no members.
 */
namespace Tallenex.LANTAVIA.CommonInterfaces
{ 
	public class CommonInterfacesHack
	{
		public CommonInterfacesHack()
		{
		}
	}
}
