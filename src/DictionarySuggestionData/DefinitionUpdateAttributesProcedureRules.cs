/*
 * Generates the Rules part of a procedure as XML text whose CDATA source holds a single parm(...)
 * declaration. RenderCode loads the pattern instance and its settings into two global
 * configurations, derives variable names from the definition's attributes prefix, and then writes
 * the parameter list. Which parameters appear depends on the related transaction's keys, whether
 * the instance has classes, whether the element supplies a definition id, and whether dependencies
 * are allowed. The Object, Part, Instance and Element values live in a property table, and
 * Instance and Element must be set before RenderCode runs. A small factory maps a template name to
 * a new generator.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

// plugin references
using Artech.Architecture.Common.Objects;
using Artech.Helper;
using Artech.Packages.Patterns.Objects;

namespace Artech.TemplateEngine
{
	[Serializable]
	public class DefinitionUpdateAttributesProcedureRules : Artech.TemplateEngine.Template, ITemplateInterface, ITemplateInfoInterface, IMainTemplateInterface
	{
		#region Members

		/// <summary>
		/// Each new instance gets its own table with the four property specs, and the typed
		/// accessors below read and write entries by those key names.
		/// </summary>
		protected Artech.Helper.PropertyTable m_Properties = CreatePropertiesTable();

		#endregion

		#region Template members

		public DefinitionUpdateAttributesProcedureRules()
		{
		}

		public virtual bool IsMainTemplate
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The setter writes a static field, so a value set through one instance is seen by every
		/// instance of this class; the same holds for the three properties below.
		/// </summary>
		public virtual string DirectoryName  
		{
			get
			{
				return myDirectoryName;
			}
			set
			{
				myDirectoryName = value;
			}
		}

		public virtual string LanguageString  
		{
			get
			{
				return myLanguageString;
			}
			set
			{
				myLanguageString = value;
			}
		}

		public virtual string Description  
		{
			get
			{
				return myDescription;
			}
			set
			{
				myDescription = value;
			}
		}

		public virtual string TargetLanguage  
		{
			get
			{
				return myTargetLanguage;
			}
			set
			{
				myTargetLanguage = value;
			}
		}

		/////////////////////////
		// Property(s) accessors

		public virtual Artech.Helper.PropertyTable PropertiesObject
		{
			get { return m_Properties; }
			set { m_Properties = value; }
		}

		//------ START of public virtual Artech.Architecture.Common.Objects.KBObject Object  accessors ------

		[Description("")]
		public virtual Artech.Architecture.Common.Objects.KBObject Object  
		{
			// The getter casts whatever is stored under "Object", so the entry must hold a
			// KBObject-compatible value or be null.
			get { return (Artech.Architecture.Common.Objects.KBObject)m_Properties["Object"]; }
			set { m_Properties["Object"] = value; }
		}

		//-------- END of public virtual Artech.Architecture.Common.Objects.KBObject Object  accessors ------
		//------ START of public virtual Artech.Architecture.Common.Objects.KBObjectPart Part  accessors ------

		[Description("")]
		public virtual Artech.Architecture.Common.Objects.KBObjectPart Part  
		{
			get { return (Artech.Architecture.Common.Objects.KBObjectPart)m_Properties["Part"]; }
			set { m_Properties["Part"] = value; }
		}

		//-------- END of public virtual Artech.Architecture.Common.Objects.KBObjectPart Part  accessors ------
		//------ START of public virtual Artech.Packages.Patterns.Objects.PatternInstance Instance  accessors ------

		[Description("")]
		public virtual Artech.Packages.Patterns.Objects.PatternInstance Instance  
		{
			get { return (Artech.Packages.Patterns.Objects.PatternInstance)m_Properties["Instance"]; }
			set { m_Properties["Instance"] = value; }
		}

		//-------- END of public virtual Artech.Packages.Patterns.Objects.PatternInstance Instance  accessors ------
		//------ START of public virtual Artech.Packages.Patterns.Objects.PatternInstanceElement Element  accessors ------

		[Description("")]
		public virtual Artech.Packages.Patterns.Objects.PatternInstanceElement Element  
		{
			get { return (Artech.Packages.Patterns.Objects.PatternInstanceElement)m_Properties["Element"]; }
			set { m_Properties["Element"] = value; }
		}

		//-------- END of public virtual Artech.Packages.Patterns.Objects.PatternInstanceElement Element  accessors ------

		/////////////////////////////
		// Additional member methods
		public virtual void CreateEmptyPropertiesTable()
		{
			// Replaces the whole table, so any Object, Part, Instance or Element set earlier is
			// dropped.
			m_Properties = CreatePropertiesTable();
		}

		public virtual void RenderCode(System.IO.TextWriter writer)
		{
			// INITIALIZATION

			// pattern objects model
			PuntoExe.Patterns.PXOAV.PXOAVInstance OAVInstance = PuntoExe.Patterns.PXOAV.PXOAVInstance.Load(this.Instance);

			// language parameters configuration
			PuntoExe.Patterns.PXOAV.PXOAVSettings PXOAVConfig = PuntoExe.Patterns.PXOAV.PXOAVSettings.Get(this.Instance.Model);
			// Both global configurations are filled from these settings before any Suffix call
			// below, because every variable name is built through GlobalOAVConfig.Config; moving
			// these lines later would build names from stale configuration.
			PuntoExe.Patterns.PXOAV.Helpers.GlobalOAVConfig.FromXml(PXOAVConfig);
			PuntoExe.Patterns.PXTools.Helper.GlobalConfigGeneral.FromXml(PXOAVConfig.ToXmlDocument());

			System.Xml.XmlDocument PatternDocument = ((Artech.Packages.Patterns.Objects.PatternBasePart)(this.Instance.PatternPart)).ToXmlDocument();
			// InternalPath is used as an XPath into the pattern part's XML; when nothing matches,
			// SelectSingleNode returns null and that null is passed to the parameters object.
			System.Xml.XmlNode ElementNode = PatternDocument.SelectSingleNode(this.Element.InternalPath);
			PuntoExe.Patterns.PXOAV.Helpers.DktOAVParameters Params = new PuntoExe.Patterns.PXOAV.Helpers.DktOAVParameters(OAVInstance, ElementNode);

			string sAttributesPrefix = OAVInstance.Definition.AttributesPrefix;
			// Names are chained: the attributes prefix yields a global prefix, and each variable
			// below combines that global prefix with its own key, so changing the attributes
			// prefix renames every parameter.
			string sGlobalVarPrefix = PuntoExe.Patterns.PXOAV.Helpers.GlobalOAVConfig.Config.Suffix("DefinitionAttributes", sAttributesPrefix);

			string sDefinitionIdVariable = PuntoExe.Patterns.PXOAV.Helpers.GlobalOAVConfig.Config.Suffix("DefinitionId", sGlobalVarPrefix);
			string sParentIdVariable = PuntoExe.Patterns.PXOAV.Helpers.GlobalOAVConfig.Config.Suffix("DefinitionParentId", sGlobalVarPrefix);
			string sParentValueVariable = PuntoExe.Patterns.PXOAV.Helpers.GlobalOAVConfig.Config.Suffix("DefinitionParentValue", sGlobalVarPrefix);
			string sClassVariable = PuntoExe.Patterns.PXOAV.Helpers.GlobalOAVConfig.Config.Suffix("DefinitionClass", sGlobalVarPrefix);
			string sCategoryVariable = PuntoExe.Patterns.PXOAV.Helpers.GlobalOAVConfig.Config.Suffix("DefinitionCategory", sGlobalVarPrefix);
			string sRequiredVariable = PuntoExe.Patterns.PXOAV.Helpers.GlobalOAVConfig.Config.Suffix("DefinitionRequired", sGlobalVarPrefix);
			string sReadOnlyVariable = PuntoExe.Patterns.PXOAV.Helpers.GlobalOAVConfig.Config.Suffix("DefinitionReadOnly", sGlobalVarPrefix);

			Artech.Genexus.Common.Objects.Transaction RelatedTransaction = OAVInstance.Definition.ParentTransaction;
			// Decides whether a class parameter is added right after the transaction keys.
			bool HasClasses = PuntoExe.Patterns.PXOAV.Helpers.InstanceHelper.HasClasses(OAVInstance.Classes);
			
			#region Code Template
			this.Write(writer, "<Part type=\"");
			// The part type is written as the Rules value so the consumer of this XML attaches the
			// source to the rules of the procedure.
			this.Write(writer, Artech.Genexus.Common.PartType.Rules);
			this.Write(writer, "\">\r\n");
			this.Write(writer, "\t");
			this.Write(writer, "<Source><![CDATA[");
			// procedure declaration
			this.Write(writer, "parm(");
			// general transaction keys
			this.Write(writer, PuntoExe.Patterns.PXOAV.Helpers.GlobalOAV.ParmInTrnKeysAsVariables(RelatedTransaction));
			// ONLY definition with classes
			this.Write(writer, HasClasses ? ", in: &" + sClassVariable : "");
			// generic parameters
			this.Write(writer, ", in: ");
			// When the element carries no definition id, the fixed variable &OAVAttributeId takes
			// that place in the list.
			this.Write(writer, Params.HasDefinitionId ? "&" + sDefinitionIdVariable : "&OAVAttributeId"); 
			this.Write(writer, ", in:&" + sRequiredVariable);
			this.Write(writer, ", in:&" + sCategoryVariable);
			// This space is written in every case, so with no classes, no definition id and no
			// dependencies the output reads parm(<keys>, in: &OAVAttributeId, in:&<required>,
			// in:&<category> ); with the space before the closing parenthesis.
			this.Write(writer, " "); 
			// definition with dependencies
			this.Write(writer, OAVInstance.Definition.AllowDependencies ? ", in:&" + sParentIdVariable + ", in:&" + sParentValueVariable : "");
			this.Write(writer, ");");
			
			this.Write(writer, "]]>\r\n");
			this.Write(writer, "\t");
			this.Write(writer, "</Source>\r\n");
			this.Write(writer, "</Part>\r\n\r\n");
			#endregion
		}

		/// <summary>
		/// Nothing is held that needs releasing, so this body is empty.
		/// </summary>
		public virtual void DisposeDomain()
		{
		}

		#endregion
		#region Element(s) creation

		/// <summary>
		/// Each spec registers a name and a type with empty strings for its last two arguments; the
		/// names must match the keys the accessors use, or reads and writes go to entries with no
		/// spec.
		/// </summary>
		private static Artech.Helper.PropertyTable CreatePropertiesTable()
		{
			Artech.Helper.PropertyTable tbl = new Artech.Helper.PropertyTable();

			Artech.Helper.PropertySpec spec;
			spec = new Artech.Helper.PropertySpec("Object", typeof(Artech.Architecture.Common.Objects.KBObject), "", "");
			tbl.Properties.Add(spec);
			spec = new Artech.Helper.PropertySpec("Part", typeof(Artech.Architecture.Common.Objects.KBObjectPart), "", "");
			tbl.Properties.Add(spec);
			spec = new Artech.Helper.PropertySpec("Instance", typeof(Artech.Packages.Patterns.Objects.PatternInstance), "", "");
			tbl.Properties.Add(spec);
			spec = new Artech.Helper.PropertySpec("Element", typeof(Artech.Packages.Patterns.Objects.PatternInstanceElement), "", "");
			tbl.Properties.Add(spec);

			return tbl;
		}

		#endregion

		private static string myDirectoryName = "P:\\Patterns\\Vendor\\5.0\\for Client\\DktCompiler\\PXOAV\\";
		public static string myLanguageString = "C#";
		public static string myDescription = "";
		public static string myTargetLanguage = "GX";
	}

	[Serializable]
	public class TemplatesClassesFactory
	{
		/// <summary>
		/// The private constructor leaves the static method as the only way to use the factory.
		/// </summary>
		private TemplatesClassesFactory()
		{
		}

		public static Template GetTemplateInstance(string templateName)
		{
			// Only the exact name of this generator returns an instance; any other string,
			// including null, falls to the default branch and yields null.
			switch(templateName)
			{
				case "DefinitionUpdateAttributesProcedureRules": return new DefinitionUpdateAttributesProcedureRules();
				default: return null;
			}
		}
	}
}
