/*
 * Turns a pattern instance's XML part and the KB's settings object into values that templates
 * read. PXOAVInstance.Load reads the definition's attributes and class names, and looks the parent
 * transaction up by name in the instance's model. GlobalOAVConfig keeps the suffixes element in
 * static state, so FromXml must run before Config is used, and each call replaces what earlier
 * calls set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Packages.Patterns.Objects;

namespace PuntoExe.Patterns.PXOAV
{
	public class PXOAVDefinition
	{
		public string AttributesPrefix { get; set; }
		public Transaction ParentTransaction { get; set; }
		public bool AllowDependencies { get; set; }
	}

	public class PXOAVInstance
	{
		public PXOAVDefinition Definition { get; } = new PXOAVDefinition();
		public List<string> Classes { get; } = new List<string>();

		/// <summary>
		/// Needs the instance part to be a PatternBasePart holding a /instance/definition element.
		/// allowDependencies must be Boolean text such as True or False, since bool.Parse rejects
		/// anything else with a FormatException.
		/// </summary>
		public static PXOAVInstance Load(PatternInstance instance)
		{
			XmlDocument document = ((PatternBasePart)instance.PatternPart).ToXmlDocument();
			XmlElement definition = (XmlElement)document.SelectSingleNode("/instance/definition");
			PXOAVInstance oavInstance = new PXOAVInstance();
			oavInstance.Definition.AttributesPrefix = definition.GetAttribute("attributesPrefix");
			oavInstance.Definition.ParentTransaction = (Transaction)instance.Model[definition.GetAttribute("parentTransaction")];
			oavInstance.Definition.AllowDependencies = bool.Parse(definition.GetAttribute("allowDependencies"));
			// Class names are added in document order, and duplicates are kept.
			foreach (XmlElement oavClass in document.SelectNodes("/instance/classes/class"))
				oavInstance.Classes.Add(oavClass.GetAttribute("name"));
			return oavInstance;
		}
	}

	// The pattern's settings, kept in the KB with its other objects.
	public class PXOAVSettings : KBObject
	{
		public const string ObjectName = "PXOAVSettings";

		private XmlDocument m_Document;

		public PXOAVSettings(KBModel model, XmlDocument document) : base(model, ObjectName)
		{
			m_Document = document;
		}

		public static PXOAVSettings Get(KBModel model)
		{
			return (PXOAVSettings)model[ObjectName];
		}

		public XmlDocument ToXmlDocument()
		{
			return m_Document;
		}
	}
}

namespace PuntoExe.Patterns.PXOAV.Helpers
{
	public class GlobalOAVConfig
	{
		private XmlElement m_Suffixes;

		public static GlobalOAVConfig Config { get; private set; }

		public static void FromXml(PXOAVSettings settings)
		{
			Config = new GlobalOAVConfig();
			Config.m_Suffixes = (XmlElement)settings.ToXmlDocument().SelectSingleNode("/settings/suffixes");
		}

		/// <summary>
		/// Appends the named attribute of the suffixes element to prefix. With the test settings,
		/// Suffix("DefinitionAttributes", "Ord") gives "OrdAtt", and Suffix("DefinitionId",
		/// "OrdAtt") gives "OrdAttDefId".
		/// </summary>
		public string Suffix(string name, string prefix)
		{
			return prefix + m_Suffixes.GetAttribute(name);
		}
	}

	public class DktOAVParameters
	{
		public DktOAVParameters(PXOAVInstance instance, XmlNode element)
		{
			// The element must be an XmlElement, or the cast throws, and its hasDefinitionId
			// attribute must parse as a Boolean.
			HasDefinitionId = bool.Parse(((XmlElement)element).GetAttribute("hasDefinitionId"));
		}

		public bool HasDefinitionId { get; private set; }
	}

	public static class InstanceHelper
	{
		public static bool HasClasses(List<string> classes)
		{
			return classes.Count > 0;
		}
	}

	public static class GlobalOAV
	{
		public static string ParmInTrnKeysAsVariables(Transaction transaction)
		{
			// Keeps the order of the transaction's keys: OrderId and OrderLine give "in:&OrderId,
			// in:&OrderLine".
			return string.Join(", ", transaction.Keys.Select(key => "in:&" + key));
		}
	}
}
