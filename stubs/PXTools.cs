// Stand-in for PuntoExe's PXTools library (the maker's other library, not this project's):
// only the member that the template calls.
using System.Xml;

namespace PuntoExe.Patterns.PXTools.Helper
{
	public static class GlobalConfigGeneral
	{
		public static XmlNode Config { get; private set; }

		public static void FromXml(XmlDocument settings)
		{
			Config = settings.SelectSingleNode("/settings/general");
		}
	}
}
