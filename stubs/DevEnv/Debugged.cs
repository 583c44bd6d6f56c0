// The program that the Visual Studio stand-in (DevEnv) "debugs": its variables, made from an XML
// data file, are those the debugger evaluates. DevEnv can open this file in its editor; put the
// caret on a variable's name below to look at it.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;

namespace DevEnv
{
	public class Debugged
	{
		/// <summary>
		/// Makes the debugged program's variables from the data file, by name.
		/// </summary>
		public static Hashtable Variables(string dataFile)
		{
			DataSet dataSet = new DataSet();
			dataSet.ReadXml(dataFile);
			DataTable table = dataSet.Tables[0];
			DataRow row = table.Rows[0];
			XmlDocument document = new XmlDocument();
			document.Load(dataFile);
			string xmlText = File.ReadAllText(dataFile);
			TypedDataSet typedDataSet = new TypedDataSet();
			typedDataSet.ReadXml(dataFile);
			Exception exception = Fail(xmlText);
			Unknown.Shared.BDO.SpecialObject special = new Unknown.Shared.BDO.SpecialObject(document.OuterXml);
			Report report = new Report(table);
			Summary summary = new Summary(dataSet);

			Hashtable variables = new Hashtable();
			variables["dataSet"] = dataSet;
			variables["table"] = table;
			variables["row"] = row;
			variables["document"] = document;
			variables["xmlText"] = xmlText;
			variables["typedDataSet"] = typedDataSet;
			variables["exception"] = exception;
			variables["special"] = special;
			variables["report"] = report;
			variables["summary"] = summary;
			return variables;
		}

		/// <summary>
		/// Reads half of the text as a document, which fails, and gives the wrapped failure.
		/// </summary>
		private static Exception Fail(string xmlText)
		{
			try
			{
				try
				{
					new XmlDocument().LoadXml(xmlText.Substring(0, xmlText.Length / 2));
				}
				catch (XmlException inner)
				{
					throw new ApplicationException("Half of the data file is no document", inner);
				}
			}
			catch (ApplicationException e)
			{
				return e;
			}
			return null;
		}
	}

	/// <summary>
	/// A typed DataSet.
	/// </summary>
	public class TypedDataSet : DataSet
	{
	}

	/// <summary>
	/// An object whose ToXml() gives XML.
	/// </summary>
	public class Report
	{
		private DataTable _table;

		public Report(DataTable table)
		{
			_table = table;
		}

		public string ToXml()
		{
			return "<Report table=\"" + _table.TableName + "\" rows=\"" + _table.Rows.Count + "\" />";
		}
	}

	/// <summary>
	/// An object with only ToString().
	/// </summary>
	public class Summary
	{
		private DataSet _dataSet;

		public Summary(DataSet dataSet)
		{
			_dataSet = dataSet;
		}

		public override string ToString()
		{
			return _dataSet.Tables.Count + " tables, " + _dataSet.Relations.Count + " relations";
		}
	}
}

namespace Unknown.Shared.BDO
{
	/// <summary>
	/// The special business object that the add-in knows by name: ToXml() gives its XML.
	/// </summary>
	public class SpecialObject
	{
		public bool SerializationChanged = false;
		private string _xml;

		public SpecialObject(string xml)
		{
			_xml = xml;
		}

		public string ToXml()
		{
			return _xml;
		}
	}
}
