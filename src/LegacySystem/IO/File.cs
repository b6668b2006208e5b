/*
 * An empty class with only a parameterless constructor and no state.
 */
using System.IO;

namespace LegacySystem.IO
{
	public class File
	{
		public File()
		{ }
	}
}
