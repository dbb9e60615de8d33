' Stand-in for the shared Office library (Microsoft.Office.Core) and the add-in runtime's custom
' task panes (Microsoft.Office.Tools): the types and members the add-in calls. Document
' properties are kept with the workbook in memory (src/ExcelWorkbook.vb).
Imports System.Collections
Imports System.Runtime.CompilerServices
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Core

    ''' <summary>
    ''' Declares the Office enums and COM interfaces the add-in uses, plus three plain classes.
    ''' RibbonControl carries the Id and optional Tag it is built with, for a ribbon callback.
    ''' CustomTaskPane holds a control and a title and raises VisibleChanged only when Visible
    ''' really changes. CustomTaskPaneCollection.Add builds a pane, stores it and returns it.
    ''' </summary>
    Public Enum MsoTriState
        msoTrue = -1
        msoFalse = 0
        msoCTrue = 1
        msoTriStateMixed = -2
        msoTriStateToggle = -3
    End Enum

    Public Enum MsoDocProperties
        msoPropertyTypeNumber = 1
        msoPropertyTypeBoolean = 2
        msoPropertyTypeDate = 3
        msoPropertyTypeString = 4
        msoPropertyTypeFloat = 5
    End Enum

    Public Enum MsoAppLanguageID
        msoLanguageIDInstall = 1
        msoLanguageIDUI = 2
        msoLanguageIDHelp = 3
        msoLanguageIDExeMode = 4
        msoLanguageIDUIPrevious = 5
    End Enum

    <ComImport, Guid("4bd6ce29-d7c7-44c1-913b-91a1616eede5")>
    Public Interface DocumentProperty
        Property Name As String
        <Dynamic> Property Value As Object
        ReadOnly Property Type As MsoDocProperties
        Sub Delete()
    End Interface

    <ComImport, Guid("c98f103d-0c78-4429-9017-466dc1da6a18")>
    Public Interface DocumentProperties
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Default ReadOnly Property Item(Index As Object) As DocumentProperty
        Function Add(Name As String, LinkToContent As Boolean, Optional Type As Object = Nothing, Optional Value As Object = Nothing,
                     Optional LinkSource As Object = Nothing) As DocumentProperty
    End Interface

    <ComImport, Guid("41e888ab-7064-4767-bb39-8d38235d18b1")>
    Public Interface CommandBars
        ''' <summary>Whether a built-in control can be used now; none can while a cell is being edited.</summary>
        Function GetEnabledMso(idMso As String) As Boolean
    End Interface

    <ComImport, Guid("00d148e7-3e94-4e00-b6e0-20923e7e8ac3")>
    Public Interface LanguageSettings
        ReadOnly Property LanguageID(Id As MsoAppLanguageID) As Integer
    End Interface

    <ComImport, Guid("b50c1ee4-6573-47c0-b71a-9b5fdbb35fe0")>
    Public Interface IRibbonControl
        ReadOnly Property Id As String
        ReadOnly Property Tag As String
        <Dynamic> ReadOnly Property Context As Object
    End Interface

    <ComImport, Guid("44491e6e-cf33-43b0-b74f-bb24cc07fcac")>
    Public Interface IRibbonUI
        Sub Invalidate()
        Sub InvalidateControl(ControlID As String)
        Sub ActivateTab(ControlID As String)
    End Interface

    <ComImport, Guid("c02d40be-2388-4959-8751-7bb646215a81")>
    Public Interface IRibbonExtensibility
        Function GetCustomUI(RibbonID As String) As String
    End Interface

    ''' <summary>The ribbon control that was clicked, as the host hands it to a callback.</summary>
    Public Class RibbonControl
        Implements IRibbonControl

        Private ReadOnly _Id As String
        Private ReadOnly _Tag As String

        Public Sub New(id As String, Optional tag As String = Nothing)
            _Id = id
            _Tag = tag
        End Sub

        Public ReadOnly Property Id As String Implements IRibbonControl.Id
            Get
                Return _Id
            End Get
        End Property

        Public ReadOnly Property Tag As String Implements IRibbonControl.Tag
            Get
                Return _Tag
            End Get
        End Property

        Public ReadOnly Property Context As Object Implements IRibbonControl.Context
            Get
                ' Always Nothing in this stub, unlike Office, which passes the window the ribbon
                ' belongs to.
                Return Nothing
            End Get
        End Property
    End Class

End Namespace

Namespace Microsoft.Office.Tools

    ''' <summary>A pane of the add-in beside the workbook, holding one of its controls.</summary>
    Public Class CustomTaskPane
        Private _Visible As Boolean

        Friend Sub New(control As System.Windows.Forms.UserControl, title As String)
            Me.Control = control
            Me.Title = title
        End Sub

        Public ReadOnly Property Control As System.Windows.Forms.UserControl
        Public ReadOnly Property Title As String
        Public Property Width As Integer
        Public Property Height As Integer

        Public Property Visible As Boolean
            Get
                Return _Visible
            End Get
            Set(value As Boolean)
                If _Visible <> value Then
                    _Visible = value
                    RaiseEvent VisibleChanged(Me, EventArgs.Empty)
                End If
            End Set
        End Property

        Public Event VisibleChanged As EventHandler
    End Class

    ''' <summary>The add-in's task panes.</summary>
    Public Class CustomTaskPaneCollection
        Inherits System.Collections.ObjectModel.Collection(Of CustomTaskPane)

        Public Overloads Function Add(control As System.Windows.Forms.UserControl, title As String) As CustomTaskPane
            Dim pane As New CustomTaskPane(control, title)
            MyBase.Add(pane)
            Return pane
        End Function
    End Class

End Namespace
