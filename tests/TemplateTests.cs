/*
 * Checks the rendered parm rule, the factory's answer to an unknown name, and the example's exit
 * codes. The theory builds the KB in memory and compares the whole output text. The last fact runs
 * Example.Program.Main against a kb.xml found in the working directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Packages.Patterns.Objects;
using Artech.TemplateEngine;
using PuntoExe.Patterns.PXOAV;
using Xunit;

namespace DictionarySuggestionData.Tests
{
	public class TemplateTests
	{
		private const string Settings = "<settings><suffixes DefinitionAttributes=\"Att\" DefinitionId=\"DefId\" DefinitionParentId=\"ParentId\" DefinitionParentValue=\"ParentValue\" DefinitionClass=\"Class\" DefinitionCategory=\"Category\" DefinitionRequired=\"Required\" DefinitionReadOnly=\"ReadOnly\"/><general/></settings>";

		/// <summary>
		/// With True and one class, the list gains class, definition id, parent id and parent value
		/// variables. With False and no classes, one OAVAttributeId variable takes the place of the
		/// class and id. Spacing such as "in: &amp;" and "OrdAttCategory ," is part of the exact
		/// comparison.
		/// </summary>
		[Theory]
		[InlineData("True", "<class name=\"Size\"/>", "in:&OrderId, in:&OrderLine, in: &OrdAttClass, in: &OrdAttDefId, in:&OrdAttRequired, in:&OrdAttCategory , in:&OrdAttParentId, in:&OrdAttParentValue")]
		[InlineData("False", "", "in:&OrderId, in:&OrderLine, in: &OAVAttributeId, in:&OrdAttRequired, in:&OrdAttCategory ")]
		public void RendersTheParmRule(string flag, string classes, string parameters)
		{
			KBModel model = new KBModel();
			new Transaction(model, "Order", new List<string> { "OrderId", "OrderLine" });
			new PXOAVSettings(model, Xml(Settings));
			// One flag text sets both allowDependencies and hasDefinitionId, so in each case the
			// two are equal.
			string definition = "<definition attributesPrefix=\"Ord\" parentTransaction=\"Order\" allowDependencies=\"" + flag + "\" hasDefinitionId=\"" + flag + "\"/>";
			PatternInstance instance = new PatternInstance(model, "OrderOAV", new PatternBasePart(Xml("<instance>" + definition + "<classes>" + classes + "</classes></instance>")));

			ITemplateInterface template = (ITemplateInterface)TemplatesClassesFactory.GetTemplateInstance("DefinitionUpdateAttributesProcedureRules");
			template.PropertiesObject["Instance"] = instance;
			template.PropertiesObject["Element"] = new PatternInstanceElement("/instance/definition");
			StringWriter writer = new StringWriter();
			template.RenderCode(writer);

			// The part type equals PartType.Rules, lines end in CRLF, and the text ends with one
			// blank line.
			Assert.Equal("<Part type=\"9b0a32a3-de6d-4be1-a4dd-1b85d3741534\">\r\n\t<Source><![CDATA[parm(" + parameters + ");]]>\r\n\t</Source>\r\n</Part>\r\n\r\n", writer.ToString());
		}

		[Fact]
		public void FactoryGivesNullForAnUnknownName()
		{
			Assert.Null(TemplatesClassesFactory.GetTemplateInstance("Unknown"));
		}

		[Fact]
		public void ExampleRendersTheKbFileAndRefusesAnUnknownTemplate()
		{
			StringWriter output = new StringWriter();
			// Redirects the process-wide console streams, so Main's standard output can be
			// inspected and its error message stays out of the test log.
			Console.SetOut(output);
			Console.SetError(new StringWriter());

			Assert.Equal(0, Example.Program.Main(new string[] { "kb.xml" }));
			Assert.Contains("parm(in:&ProductId, in: &PrdAttClass, in: &PrdAttDefId,", output.ToString());
			Assert.Equal(1, Example.Program.Main(new string[] { "kb.xml", "Unknown" }));
		}

		private static XmlDocument Xml(string text)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(text);
			return document;
		}
	}
}
