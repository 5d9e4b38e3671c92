// Stand-in for the GeneXus SDK and its template engine (the host program, not rebuilt here):
// only the members that the template, the PXOAV classes and the example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Artech.TemplateEngine
{
	public class Template
	{
		protected void Write(TextWriter writer, object value)
		{
			writer.Write(value);
		}
	}

	public interface ITemplateInterface
	{
		Artech.Helper.PropertyTable PropertiesObject { get; set; }
		void RenderCode(TextWriter writer);
	}

	public interface ITemplateInfoInterface
	{
	}

	public interface IMainTemplateInterface
	{
	}
}

namespace Artech.Helper
{
	public class PropertySpec
	{
		public PropertySpec(string name, Type type, string category, string description)
		{
		}
	}

	public class PropertyTable
	{
		private Dictionary<string, object> m_Values = new Dictionary<string, object>();

		public List<PropertySpec> Properties { get; } = new List<PropertySpec>();

		public object this[string name]
		{
			get
			{
				object value;
				return m_Values.TryGetValue(name, out value) ? value : null;
			}
			set { m_Values[name] = value; }
		}
	}
}

namespace Artech.Architecture.Common.Objects
{
	public class KBModel
	{
		private Dictionary<string, KBObject> m_Objects = new Dictionary<string, KBObject>();

		public KBObject this[string name]
		{
			get
			{
				KBObject obj;
				return m_Objects.TryGetValue(name, out obj) ? obj : null;
			}
		}

		internal void Add(KBObject obj)
		{
			m_Objects[obj.Name] = obj;
		}
	}

	public class KBObject
	{
		public KBObject(KBModel model, string name)
		{
			Model = model;
			Name = name;
			model.Add(this);
		}

		public KBModel Model { get; private set; }
		public string Name { get; private set; }
	}

	public class KBObjectPart
	{
	}
}

namespace Artech.Packages.Patterns.Objects
{
	using Artech.Architecture.Common.Objects;

	public class PatternInstance : KBObject
	{
		public PatternInstance(KBModel model, string name, KBObjectPart patternPart) : base(model, name)
		{
			PatternPart = patternPart;
		}

		public KBObjectPart PatternPart { get; private set; }
	}

	public class PatternBasePart : KBObjectPart
	{
		private XmlDocument m_Document;

		public PatternBasePart(XmlDocument document)
		{
			m_Document = document;
		}

		public XmlDocument ToXmlDocument()
		{
			return m_Document;
		}
	}

	public class PatternInstanceElement
	{
		public PatternInstanceElement(string internalPath)
		{
			InternalPath = internalPath;
		}

		public string InternalPath { get; private set; }
	}
}

namespace Artech.Genexus.Common
{
	public static class PartType
	{
		public static readonly Guid Rules = new Guid("9b0a32a3-de6d-4be1-a4dd-1b85d3741534");
	}
}

namespace Artech.Genexus.Common.Objects
{
	using Artech.Architecture.Common.Objects;

	public class Transaction : KBObject
	{
		public Transaction(KBModel model, string name, IList<string> keys) : base(model, name)
		{
			Keys = keys;
		}

		public IList<string> Keys { get; private set; }
	}
}
