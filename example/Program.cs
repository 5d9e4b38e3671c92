/*
 * Builds a KB from a KB file, then renders one template chosen by name: the second argument, or a
 * default name when there is none. The transactions, the settings and the instance all go into one
 * in-memory model. Main returns 1 when the factory gives back no ITemplateInterface and 0 after
 * rendering, so callers can tell the two outcomes apart by exit code.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Packages.Patterns.Objects;
using Artech.TemplateEngine;
using PuntoExe.Patterns.PXOAV;

namespace Example
{
	// Does GeneXus's part and no more: builds the KB from a KB file, hands the template its
	// parameters by name and renders it to standard output.
	public static class Program
	{
		public static int Main(string[] args)
		{
			XmlDocument kb = new XmlDocument();
			kb.Load(args[0]);
			KBModel model = new KBModel();
			foreach (XmlElement transaction in kb.SelectNodes("/kb/transaction"))
			{
				List<string> keys = new List<string>();
				foreach (XmlNode key in transaction.SelectNodes("key"))
					keys.Add(key.InnerText);
				// The new Transaction is not kept in a local; it is reached later through the
				// model, looked up by the name given here.
				new Transaction(model, transaction.GetAttribute("name"), keys);
			}
			new PXOAVSettings(model, Document(kb, "settings"));
			PatternInstance instance = new PatternInstance(model, "Instance", new PatternBasePart(Document(kb, "instance")));

			string templateName = args.Length > 1 ? args[1] : "DefinitionUpdateAttributesProcedureRules";
			ITemplateInterface template = TemplatesClassesFactory.GetTemplateInstance(templateName) as ITemplateInterface;
			if (template == null)
			{
				Console.Error.WriteLine("Unknown template: " + templateName);
				return 1;
			}
			template.PropertiesObject["Instance"] = instance;
			template.PropertiesObject["Element"] = new PatternInstanceElement("/instance/definition");
			template.RenderCode(Console.Out);
			return 0;
		}

		/// <summary>
		/// Copies the root's first child element with the given name, with all its descendants,
		/// into a new document as its root element. This lets paths such as /settings/suffixes and
		/// /instance/definition resolve against the copy.
		/// </summary>
		private static XmlDocument Document(XmlDocument kb, string name)
		{
			XmlDocument document = new XmlDocument();
			document.AppendChild(document.ImportNode(kb.DocumentElement[name], true));
			return document;
		}
	}
}
