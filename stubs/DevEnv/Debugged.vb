' Sample VB source for the Visual Studio stand-in (DevEnv): with a .vb document in its editor the
' add-in builds VB expressions. The names are those of the variables Debugged.cs makes.
Imports System.Data
Imports System.Xml

Public Class Debugged
	Public Shared Sub Main(ByVal args() As String)
		Dim dataSet As New DataSet()
		dataSet.ReadXml(args(0))
		Dim table As DataTable = dataSet.Tables(0)
		Dim row As DataRow = table.Rows(0)
		Dim document As New XmlDocument()
		document.Load(args(0))
		Dim report As New DevEnv.Report(table)
		Dim special As New Unknown.Shared.BDO.SpecialObject(document.OuterXml)
	End Sub
End Class
