' Stand-in for Excel: the application, its workbooks and their sheets, cells, comments, names,
' pictures and document properties, held in memory (the interfaces are in src/Excel.vb). An
' example or a test creates an Application (New Application()), adds a workbook and fills it; the
' add-in then reads and writes it as it would in Excel. Nothing is drawn and no formula is
' computed: a cell holds what was written to it, a number if the text reads as one. A workbook is
' saved to its file as a .NET serialisation (not Excel's format) and opened from it.
Imports System.Collections
Imports System.Collections.Generic
Imports System.Globalization
Imports System.Linq
Imports System.Runtime.InteropServices
Imports System.Runtime.Serialization
Imports System.Runtime.Serialization.Formatters.Binary
Imports System.Text.RegularExpressions
Imports Microsoft.Office.Core

Namespace Microsoft.Office.Interop.Excel

    ''' <summary>
    ''' Keeps Excel's object model in memory. ApplicationClass owns the list of open WorkbookClass
    ''' objects and the active book. Each workbook owns its sheets, defined names and document
    ''' properties, and each sheet maps a key built from row and column to a CellData holding value,
    ''' comment and formats. A RangeClass is a sheet plus a list of rectangular areas: its value,
    ''' Font, Borders and Interior read the first cell and write through Sheet.Cell to the cells.
    ''' Value2 writes and ClearContents call ApplicationClass.Changed, which raises SheetChange only
    ''' while EnableEvents is True, and Args gives the checks for left-out optional arguments and
    ''' the COMException the classes throw for their own errors.
    ''' </summary>
    Friend Module Args
        ''' <summary>Whether an optional argument was left out.</summary>
        Function Missing(value As Object) As Boolean
            Return value Is Nothing OrElse TypeOf value Is System.Reflection.Missing
        End Function

        Function Flag(value As Object, fallback As Boolean) As Boolean
            If Missing(value) Then Return fallback
            If TypeOf value Is [Enum] Then Return Convert.ToInt64(value) <> 0
            Return Convert.ToBoolean(value)
        End Function

        Function Fail(message As String) As COMException
            Return New COMException(message)
        End Function
    End Module

    ''' <summary>The running Excel: its workbooks, the active one, the selection and settings.</summary>
    Public Class ApplicationClass
        Implements Application

        Friend ReadOnly Books As New List(Of WorkbookClass)
        Friend ActiveBook As WorkbookClass
        Friend CurrentSelection As RangeClass
        Private _StatusBar As Object = False

        ''' <summary>Whether a cell is being edited: Excel's own commands are then unavailable.</summary>
        Public Property CellEditing As Boolean

        ''' <summary>What the user answers to the next input boxes; an empty queue is a cancel (False).</summary>
        Public ReadOnly Property InputBoxAnswers As New Queue(Of Object)

        Public ReadOnly Property Application As Application Implements _Application.Application
            Get
                Return Me
            End Get
        End Property

        Public ReadOnly Property Workbooks As Workbooks Implements _Application.Workbooks
            Get
                Return New WorkbooksClass(Me)
            End Get
        End Property

        Public ReadOnly Property ActiveWorkbook As Workbook Implements _Application.ActiveWorkbook
            Get
                Return ActiveBook
            End Get
        End Property

        Public ReadOnly Property ActiveSheet As Object Implements _Application.ActiveSheet
            Get
                Return If(ActiveBook Is Nothing, Nothing, ActiveBook.Active)
            End Get
        End Property

        Public ReadOnly Property ActiveCell As Range Implements _Application.ActiveCell
            Get
                ' Excel remembers an active cell for each sheet, but here the one selection is
                ' shared by the whole application, so once a range on another sheet is selected,
                ' this sheet's ActiveCell falls back to A1.
                If ActiveBook Is Nothing OrElse ActiveBook.Active Is Nothing Then Return Nothing
                Dim sheet = ActiveBook.Active
                If CurrentSelection IsNot Nothing AndAlso CurrentSelection.Sheet Is sheet Then
                    Return CurrentSelection.CellAt(CurrentSelection.Areas0(0).R1, CurrentSelection.Areas0(0).C1)
                End If
                Return New RangeClass(sheet, 1, 1, 1, 1)
            End Get
        End Property

        Public ReadOnly Property Selection As Object Implements _Application.Selection
            Get
                If CurrentSelection IsNot Nothing AndAlso ActiveBook IsNot Nothing AndAlso CurrentSelection.Sheet Is ActiveBook.Active Then
                    Return CurrentSelection
                End If
                Return ActiveCell
            End Get
        End Property

        Public Property DisplayAlerts As Boolean = True Implements _Application.DisplayAlerts
        Public Property EnableEvents As Boolean = True Implements _Application.EnableEvents
        Public Property ScreenUpdating As Boolean = True Implements _Application.ScreenUpdating

        Public Property StatusBar As Object Implements _Application.StatusBar
            Get
                Return _StatusBar
            End Get
            Set(value As Object)
                _StatusBar = value
            End Set
        End Property

        Public ReadOnly Property Version As String Implements _Application.Version
            Get
                ' Fixed in this stub, unlike Excel, which reports the version that is installed.
                Return "16.0"
            End Get
        End Property

        Public ReadOnly Property CommandBars As CommandBars Implements _Application.CommandBars
            Get
                Return New CommandBarsClass(Me)
            End Get
        End Property

        Public ReadOnly Property LanguageSettings As LanguageSettings Implements _Application.LanguageSettings
            Get
                Return New LanguageSettingsClass()
            End Get
        End Property

        Public ReadOnly Property International(Optional Index As Object = Nothing) As Object Implements _Application.International
            Get
                Dim culture = CultureInfo.CurrentCulture
                Select Case CType(Index, XlApplicationInternational)
                    Case XlApplicationInternational.xlListSeparator
                        Return culture.TextInfo.ListSeparator
                    Case XlApplicationInternational.xlDecimalSeparator
                        Return culture.NumberFormat.NumberDecimalSeparator
                    Case XlApplicationInternational.xlThousandsSeparator
                        Return culture.NumberFormat.NumberGroupSeparator
                    Case XlApplicationInternational.xlNonEnglishFunctions
                        Return culture.TwoLetterISOLanguageName <> "en"
                    ' Any other index gives 1 here, unlike Excel, which answers each index, such
                    ' as xlCountryCode, from its own settings.
                    Case Else
                        Return 1
                End Select
            End Get
        End Property

        Public Function InputBox(Prompt As String, Optional Title As Object = Nothing, Optional [Default] As Object = Nothing,
                                 Optional Left As Object = Nothing, Optional Top As Object = Nothing, Optional HelpFile As Object = Nothing,
                                 Optional HelpContextID As Object = Nothing, Optional Type As Object = Nothing) As Object Implements _Application.InputBox
            ' Prompt, Default and Type are ignored: the next queued answer comes back as it is,
            ' with none of the type check that Excel makes when Type is given.
            Return If(InputBoxAnswers.Count > 0, InputBoxAnswers.Dequeue(), CObj(False))
        End Function

        Public Function Intersect(Arg1 As Range, Arg2 As Range) As Range Implements _Application.Intersect
            Dim a = CType(Arg1, RangeClass), b = CType(Arg2, RangeClass)
            If a.Sheet IsNot b.Sheet Then Throw Fail("The ranges lie on different sheets.")
            Dim common As New List(Of Area)
            For Each x In a.Areas0
                For Each y In b.Areas0
                    Dim r1 = Math.Max(x.R1, y.R1), c1 = Math.Max(x.C1, y.C1), r2 = Math.Min(x.R2, y.R2), c2 = Math.Min(x.C2, y.C2)
                    If r1 <= r2 AndAlso c1 <= c2 Then common.Add(New Area(r1, c1, r2, c2))
                Next
            Next
            Return If(common.Count = 0, Nothing, New RangeClass(a.Sheet, common))
        End Function

        Public Event SheetChange As AppEvents_SheetChangeEventHandler Implements AppEvents_Event.SheetChange

        Friend Sub Changed(range As RangeClass)
            If EnableEvents Then RaiseEvent SheetChange(range.Sheet, range)
        End Sub

        Public Function Union(Arg1 As Range, Arg2 As Range) As Range Implements _Application.Union
            Dim a = CType(Arg1, RangeClass), b = CType(Arg2, RangeClass)
            If a.Sheet IsNot b.Sheet Then Throw Fail("The ranges lie on different sheets.")
            Return New RangeClass(a.Sheet, a.Areas0.Concat(b.Areas0).ToList())
        End Function
    End Class

    Friend Class CommandBarsClass
        Implements CommandBars
        Private ReadOnly _App As ApplicationClass

        Sub New(app As ApplicationClass)
            _App = app
        End Sub

        Public Function GetEnabledMso(idMso As String) As Boolean Implements CommandBars.GetEnabledMso
            ' idMso is ignored here: every control counts as enabled unless CellEditing is set,
            ' whereas Excel answers for the named control.
            Return Not _App.CellEditing
        End Function
    End Class

    Friend Class LanguageSettingsClass
        Implements LanguageSettings

        Public ReadOnly Property LanguageID(Id As MsoAppLanguageID) As Integer Implements LanguageSettings.LanguageID
            Get
                ' Every ID but UI gives the current culture's LCID in this stub; Office answers
                ' the install, help and other IDs from its own language settings.
                Return If(Id = MsoAppLanguageID.msoLanguageIDUI, CultureInfo.CurrentUICulture.LCID, CultureInfo.CurrentCulture.LCID)
            End Get
        End Property
    End Class

    Friend Class WorkbooksClass
        Implements Workbooks
        Private ReadOnly _App As ApplicationClass

        Sub New(app As ApplicationClass)
            _App = app
        End Sub

        Public ReadOnly Property Count As Integer Implements Workbooks.Count
            Get
                Return _App.Books.Count
            End Get
        End Property

        Default Public ReadOnly Property Item(Index As Object) As Workbook Implements Workbooks.Item
            Get
                If TypeOf Index Is String Then
                    ' A name that is not open gives Nothing here, and a number out of range gives
                    ' an ArgumentOutOfRangeException, where Excel raises a COM error in both
                    ' cases.
                    Return _App.Books.FirstOrDefault(Function(b) String.Equals(b.Name, CStr(Index), StringComparison.OrdinalIgnoreCase))
                End If
                Return _App.Books(CInt(Index) - 1)
            End Get
        End Property

        Public Function Add(Optional Template As Object = Nothing) As Workbook Implements Workbooks.Add
            Dim n = 1
            ' Takes the lowest free number, so after Book1 is closed the next new workbook is
            ' Book1 again; Excel keeps counting up within a session.
            While _App.Books.Any(Function(b) b.Name = "Book" & n)
                n += 1
            End While
            Return Opened(New WorkbookClass(_App, "Book" & n, Nothing, False))
        End Function

        ''' <summary>Opens the workbook saved in a file, or the workbook already open from it.</summary>
        Public Function Open(Filename As String, Optional UpdateLinks As Object = Nothing, Optional [ReadOnly] As Object = Nothing,
                             Optional Format As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing,
                             Optional IgnoreReadOnlyRecommended As Object = Nothing, Optional Origin As Object = Nothing,
                             Optional Delimiter As Object = Nothing, Optional Editable As Object = Nothing, Optional Notify As Object = Nothing,
                             Optional Converter As Object = Nothing, Optional AddToMru As Object = Nothing, Optional Local As Object = Nothing,
                             Optional CorruptLoad As Object = Nothing) As Workbook Implements Workbooks.Open
            Dim full = IO.Path.GetFullPath(Filename)
            If Not IO.File.Exists(full) Then Throw Fail("'" & Filename & "' could not be found.")
            Dim already = _App.Books.FirstOrDefault(Function(b) b.FullName = full)
            ' Only ReadOnly is honoured here; passwords, formats and the other arguments are
            ' ignored.
            Return Opened(If(already, WorkbookClass.Load(_App, full, Flag([ReadOnly], False))))
        End Function

        Private Function Opened(book As WorkbookClass) As WorkbookClass
            If Not _App.Books.Contains(book) Then _App.Books.Add(book)
            _App.ActiveBook = book
            Return book
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return _App.Books.ToList().GetEnumerator()
        End Function
    End Class

    ''' <summary>A workbook: its sheets, names and custom document properties.</summary>
    <Serializable>
    Public Class WorkbookClass
        Implements Workbook

        <NonSerialized> Friend App As ApplicationClass
        Friend ReadOnly SheetList As New List(Of WorksheetClass)
        Friend ReadOnly NameList As New List(Of NameClass)
        Friend ReadOnly Properties As New DocumentPropertiesClass()
        Friend Active As WorksheetClass
        Private _Name As String
        Private _FullName As String
        Private _ReadOnly As Boolean

        Friend Sub New(app As ApplicationClass, name As String, fullName As String, isReadOnly As Boolean)
            Me.App = app
            _Name = name
            _FullName = fullName
            _ReadOnly = isReadOnly
            Active = New WorksheetClass(Me, "Sheet1")
            SheetList.Add(Active)
        End Sub

        Public ReadOnly Property Application As Application Implements _Workbook.Application
            Get
                Return App
            End Get
        End Property

        Public ReadOnly Property Name As String Implements _Workbook.Name
            Get
                Return _Name
            End Get
        End Property

        Public ReadOnly Property FullName As String Implements _Workbook.FullName
            Get
                Return If(_FullName, _Name)
            End Get
        End Property

        Public ReadOnly Property Path As String Implements _Workbook.Path
            Get
                Return If(_FullName Is Nothing, "", IO.Path.GetDirectoryName(_FullName))
            End Get
        End Property

        Public ReadOnly Property [ReadOnly] As Boolean Implements _Workbook.ReadOnly
            Get
                Return _ReadOnly
            End Get
        End Property

        Public ReadOnly Property Worksheets As Sheets Implements _Workbook.Worksheets
            Get
                Return New SheetsClass(Me)
            End Get
        End Property

        Public ReadOnly Property Sheets As Sheets Implements _Workbook.Sheets
            Get
                Return New SheetsClass(Me)
            End Get
        End Property

        Public ReadOnly Property ActiveSheet As Object Implements _Workbook.ActiveSheet
            Get
                Return Active
            End Get
        End Property

        Public ReadOnly Property Names As Names Implements _Workbook.Names
            Get
                Return New NamesClass(Me)
            End Get
        End Property

        Public ReadOnly Property CustomDocumentProperties As Object Implements _Workbook.CustomDocumentProperties
            Get
                Return Properties
            End Get
        End Property

        ''' <summary>Closes the workbook, saved first when SaveChanges is True (to Filename when given).</summary>
        Public Sub Close(Optional SaveChanges As Object = Nothing, Optional Filename As Object = Nothing, Optional RouteWorkbook As Object = Nothing) Implements _Workbook.Close
            ' A left-out SaveChanges closes without saving and without asking here, while Excel
            ' asks when the workbook has changes, unless DisplayAlerts is off.
            If Flag(SaveChanges, False) Then
                If Not Missing(Filename) Then
                    _FullName = IO.Path.GetFullPath(CStr(Filename))
                    _Name = IO.Path.GetFileName(_FullName)
                End If
                Save()
            End If
            App.Books.Remove(Me)
            If App.ActiveBook Is Me Then App.ActiveBook = App.Books.LastOrDefault()
        End Sub

        ''' <summary>Writes the workbook to its file: its sheets (cells, comments, pictures), names and properties.</summary>
        Public Sub Save() Implements _Workbook.Save
            ' ReadOnly is not checked in this stub, so a workbook opened read-only is written over
            ' its file, which Excel does not do.
            If _FullName Is Nothing Then Throw Fail("The workbook " & _Name & " has no file yet.")
            Using file = IO.File.Create(_FullName)
                Call New BinaryFormatter().Serialize(file, Me)
            End Using
        End Sub

        ''' <summary>The workbook that Save wrote to the file.</summary>
        Friend Shared Function Load(app As ApplicationClass, fullName As String, isReadOnly As Boolean) As WorkbookClass
            Dim book As WorkbookClass
            Try
                Using file = IO.File.OpenRead(fullName)
                    book = CType(New BinaryFormatter().Deserialize(file), WorkbookClass)
                End Using
            Catch ex As Exception When TypeOf ex Is SerializationException OrElse TypeOf ex Is InvalidCastException
                Throw Fail("The file format of '" & fullName & "' is not valid.")
            End Try
            book.App = app
            book._Name = IO.Path.GetFileName(fullName)
            book._FullName = fullName
            book._ReadOnly = isReadOnly
            Return book
        End Function

        Public Sub Activate() Implements _Workbook.Activate
            App.ActiveBook = Me
        End Sub

        ''' <summary>The sheet a reference such as Sheet1!A1 or 'My sheet'!A1 names, or Nothing.</summary>
        Friend Function SheetNamed(name As String) As WorksheetClass
            Return SheetList.FirstOrDefault(Function(s) String.Equals(s.SheetName, name.Trim("'"c), StringComparison.OrdinalIgnoreCase))
        End Function
    End Class

    Friend Class SheetsClass
        Implements Sheets
        Private ReadOnly _Book As WorkbookClass

        Sub New(book As WorkbookClass)
            _Book = book
        End Sub

        Public ReadOnly Property Count As Integer Implements Sheets.Count
            Get
                Return _Book.SheetList.Count
            End Get
        End Property

        Default Public ReadOnly Property Item(Index As Object) As Object Implements Sheets.Item
            Get
                If TypeOf Index Is String Then
                    Dim sheet = _Book.SheetNamed(CStr(Index))
                    If sheet Is Nothing Then Throw Fail("No sheet named " & CStr(Index))
                    Return sheet
                End If
                ' A number out of range raises ArgumentOutOfRangeException here rather than
                ' Excel's COM error.
                Return _Book.SheetList(CInt(Index) - 1)
            End Get
        End Property

        Public Function Add(Optional Before As Object = Nothing, Optional After As Object = Nothing, Optional Count As Object = Nothing,
                            Optional Type As Object = Nothing) As Object Implements Sheets.Add
            Dim n = 1
            While _Book.SheetNamed("Sheet" & n) IsNot Nothing
                n += 1
            End While
            Dim sheet As New WorksheetClass(_Book, "Sheet" & n)
            _Book.SheetList.Add(sheet)
            _Book.Active = sheet
            Return sheet
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return _Book.SheetList.ToList().GetEnumerator()
        End Function
    End Class

    ''' <summary>What a cell holds: its value, comment and format.</summary>
    <Serializable>
    Friend Class CellData
        Public Value As Object
        Public Comment As CommentClass
        Public ReadOnly Font As New Dictionary(Of String, Object)
        Public ReadOnly Edges As New Dictionary(Of XlBordersIndex, Dictionary(Of String, Object))
        Public Interior As Object
    End Class

    ''' <summary>A sheet: its cells by position, and its pictures.</summary>
    <Serializable>
    Public Class WorksheetClass
        Implements Worksheet

        Friend Const MaxRows As Integer = 1048576
        Friend Const MaxColumns As Integer = 16384
        Friend ReadOnly Book As WorkbookClass
        Friend ReadOnly CellMap As New Dictionary(Of Long, CellData)
        Friend ReadOnly ShapeList As New List(Of ShapeClass)
        Friend SheetName As String
        Friend PicturesAdded As Integer

        Friend Sub New(book As WorkbookClass, name As String)
            Me.Book = book
            SheetName = name
        End Sub

        Friend Function Cell(row As Integer, column As Integer, create As Boolean) As CellData
            Dim key = CLng(row) * MaxColumns + column
            Dim found As CellData = Nothing
            If Not CellMap.TryGetValue(key, found) AndAlso create Then
                found = New CellData()
                CellMap(key) = found
            End If
            Return found
        End Function

        Public ReadOnly Property Application As Application Implements _Worksheet.Application
            Get
                Return Book.App
            End Get
        End Property

        Public ReadOnly Property Parent As Object Implements _Worksheet.Parent
            Get
                Return Book
            End Get
        End Property

        Public Property Name As String Implements _Worksheet.Name
            Get
                Return SheetName
            End Get
            Set(value As String)
                ' No check here: Excel rejects a sheet name that is empty, longer than 31
                ' characters, holds a character such as / or *, or is already used by another
                ' sheet.
                SheetName = value
            End Set
        End Property

        Public ReadOnly Property Index As Integer Implements _Worksheet.Index
            Get
                Return Book.SheetList.IndexOf(Me) + 1
            End Get
        End Property

        Public ReadOnly Property Cells As Range Implements _Worksheet.Cells
            Get
                Return New RangeClass(Me, 1, 1, MaxRows, MaxColumns)
            End Get
        End Property

        ''' <summary>A range by address (A1, $A$1:$B$2, A1:B2,D4) or defined name, or the block spanning two cells.</summary>
        Public ReadOnly Property Range(Cell1 As Object, Optional Cell2 As Object = Nothing) As Range Implements _Worksheet.Range
            Get
                Dim first = Resolve(Cell1)
                If Missing(Cell2) Then Return first
                Dim second = Resolve(Cell2)
                Dim all = first.Areas0.Concat(second.Areas0).ToList()
                Return New RangeClass(Me, all.Min(Function(a) a.R1), all.Min(Function(a) a.C1), all.Max(Function(a) a.R2), all.Max(Function(a) a.C2))
            End Get
        End Property

        Private Function Resolve(cell As Object) As RangeClass
            If TypeOf cell Is RangeClass Then Return CType(cell, RangeClass)
            Dim text = CStr(cell)
            Dim parsed = RangeClass.Parse(Me, text)
            If parsed IsNot Nothing Then Return parsed
            Dim defined = Book.NameList.FirstOrDefault(Function(n) String.Equals(n.NameText, text, StringComparison.OrdinalIgnoreCase))
            If defined IsNot Nothing Then Return CType(defined.RefersToRange, RangeClass)
            Throw Fail("No range " & text)
        End Function

        Public ReadOnly Property UsedRange As Range Implements _Worksheet.UsedRange
            Get
                ' Only cells that hold a value count here; Excel's UsedRange also takes in cells
                ' that carry only formats.
                Dim used = CellMap.Where(Function(c) c.Value.Value IsNot Nothing).Select(Function(c) c.Key).ToList()
                If used.Count = 0 Then Return New RangeClass(Me, 1, 1, 1, 1)
                Return New RangeClass(Me, CInt(used.Min(Function(k) k \ MaxColumns)), CInt(used.Min(Function(k) k Mod MaxColumns)),
                                      CInt(used.Max(Function(k) k \ MaxColumns)), CInt(used.Max(Function(k) k Mod MaxColumns)))
            End Get
        End Property

        Public ReadOnly Property Comments As Comments Implements _Worksheet.Comments
            Get
                Return New CommentsClass(CellMap.Where(Function(c) c.Value.Comment IsNot Nothing).OrderBy(Function(c) c.Key).Select(Function(c) c.Value.Comment).ToList())
            End Get
        End Property

        Public ReadOnly Property Shapes As Shapes Implements _Worksheet.Shapes
            Get
                Return New ShapesClass(Me)
            End Get
        End Property

        Public Sub Activate() Implements _Worksheet.Activate
            Book.Active = Me
            Book.Activate()
        End Sub

        Public Sub [Select](Optional Replace As Object = Nothing) Implements _Worksheet.Select
            ' Replace is ignored: in Excel, Replace False adds the sheet to a group selection,
            ' which this stub does not keep.
            Activate()
        End Sub
    End Class

    Friend Structure Area
        Public R1, C1, R2, C2 As Integer

        Sub New(r1 As Integer, c1 As Integer, r2 As Integer, c2 As Integer)
            Me.R1 = Math.Min(r1, r2) : Me.C1 = Math.Min(c1, c2) : Me.R2 = Math.Max(r1, r2) : Me.C2 = Math.Max(c1, c2)
        End Sub
    End Structure

    Friend Enum RangeKind
        Cells
        Rows
        Columns
    End Enum

    ''' <summary>A range of one sheet: its areas, read and written through the sheet's cells.</summary>
    Friend Class RangeClass
        Implements Range

        Friend ReadOnly Sheet As WorksheetClass
        Friend ReadOnly Areas0 As List(Of Area)
        Private ReadOnly _Kind As RangeKind

        Sub New(sheet As WorksheetClass, r1 As Integer, c1 As Integer, r2 As Integer, c2 As Integer)
            Me.New(sheet, New List(Of Area) From {New Area(r1, c1, r2, c2)})
        End Sub

        Sub New(sheet As WorksheetClass, areas As List(Of Area), Optional kind As RangeKind = RangeKind.Cells)
            Me.Sheet = sheet
            Areas0 = areas
            _Kind = kind
        End Sub

        Private ReadOnly Property First As Area
            Get
                Return Areas0(0)
            End Get
        End Property

        Friend Function CellAt(row As Integer, column As Integer) As RangeClass
            Return New RangeClass(Sheet, row, column, row, column)
        End Function

        Private Iterator Function Positions() As IEnumerable(Of Tuple(Of Integer, Integer))
            For Each a In Areas0
                For r = a.R1 To a.R2
                    For c = a.C1 To a.C2
                        Yield Tuple.Create(r, c)
                    Next
                Next
            Next
        End Function

        Friend Shared Function ColumnName(column As Integer) As String
            Dim name = ""
            While column > 0
                Dim m = (column - 1) Mod 26
                name = ChrW(AscW("A"c) + m) & name
                column = (column - 1) \ 26
            End While
            Return name
        End Function

        ''' <summary>The range an A1 address names on the sheet (or on the sheet it names), or Nothing.</summary>
        Friend Shared Function Parse(sheet As WorksheetClass, address As String) As RangeClass
            Dim text = address.Trim().TrimStart("="c)
            Dim bang = text.LastIndexOf("!"c)
            If bang >= 0 Then
                sheet = sheet.Book.SheetNamed(text.Substring(0, bang))
                If sheet Is Nothing Then Return Nothing
                text = text.Substring(bang + 1)
            End If
            Dim areas As New List(Of Area)
            For Each part In text.Split(","c)
                Dim m = Regex.Match(part.Trim(), "^\$?([A-Za-z]{1,3})\$?(\d+)(?::\$?([A-Za-z]{1,3})\$?(\d+))?$")
                If Not m.Success Then Return Nothing
                Dim r1 = Integer.Parse(m.Groups(2).Value), c1 = ColumnNumber(m.Groups(1).Value)
                If m.Groups(3).Success Then
                    areas.Add(New Area(r1, c1, Integer.Parse(m.Groups(4).Value), ColumnNumber(m.Groups(3).Value)))
                Else
                    areas.Add(New Area(r1, c1, r1, c1))
                End If
            Next
            Return New RangeClass(sheet, areas)
        End Function

        Private Shared Function ColumnNumber(letters As String) As Integer
            Dim n = 0
            For Each ch In letters.ToUpperInvariant()
                n = n * 26 + (AscW(ch) - AscW("A"c) + 1)
            Next
            Return n
        End Function

        ''' <summary>Excel's rule for a written value: numbers are doubles, text that reads as a number becomes one, empty text empties the cell.</summary>
        Private Shared Function Stored(value As Object) As Object
            If value Is Nothing OrElse TypeOf value Is DBNull Then Return Nothing
            If TypeOf value Is String Then
                Dim s = CStr(value)
                If s = "" Then Return Nothing
                If s.StartsWith("'") Then Return s.Substring(1)
                Dim d As Double
                ' Only numbers are recognised: text such as TRUE or a date stays text here, where
                ' Excel stores a Boolean or a date serial.
                If Double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, d) Then Return d
                Return s
            End If
            If TypeOf value Is Boolean OrElse TypeOf value Is Double Then Return value
            If TypeOf value Is DateTime Then Return CDate(value).ToOADate()
            If TypeOf value Is IConvertible Then Return Convert.ToDouble(value, CultureInfo.InvariantCulture)
            Return value.ToString()
        End Function

        Private Shared Function Shown(value As Object) As String
            If value Is Nothing Then Return ""
            If TypeOf value Is Boolean Then Return If(CBool(value), "TRUE", "FALSE")
            ' No number format is applied, unlike Excel's Text, so 1/3 shows every digit .NET
            ' writes rather than what the cell would show.
            If TypeOf value Is Double Then Return CDbl(value).ToString(CultureInfo.CurrentCulture)
            Return CStr(value)
        End Function

        Public ReadOnly Property Application As Application Implements Range.Application
            Get
                Return Sheet.Book.App
            End Get
        End Property

        Public ReadOnly Property Parent As Object Implements Range.Parent
            Get
                Return Sheet
            End Get
        End Property

        Public ReadOnly Property Worksheet As Worksheet Implements Range.Worksheet
            Get
                Return Sheet
            End Get
        End Property

        ''' <summary>The cell at row and column counted from the range's first cell, or the n-th cell of the range.</summary>
        Default Public Property Item(RowIndex As Object, Optional ColumnIndex As Object = Nothing) As Object Implements Range.Item
            Get
                If Missing(ColumnIndex) Then
                    Dim n = CInt(RowIndex) - 1, width = First.C2 - First.C1 + 1
                    Select Case _Kind
                        Case RangeKind.Rows
                            Return New RangeClass(Sheet, First.R1 + n, First.C1, First.R1 + n, First.C2)
                        Case RangeKind.Columns
                            Return New RangeClass(Sheet, First.R1, First.C1 + n, First.R2, First.C1 + n)
                    End Select
                    Return CellAt(First.R1 + n \ width, First.C1 + n Mod width)
                End If
                Return CellAt(First.R1 + CInt(RowIndex) - 1, First.C1 + CInt(ColumnIndex) - 1)
            End Get
            Set(value As Object)
                CType(Item(RowIndex, ColumnIndex), RangeClass).Value2 = value
            End Set
        End Property

        Public ReadOnly Property Cells As Range Implements Range.Cells
            Get
                Return New RangeClass(Sheet, Areas0)
            End Get
        End Property

        Public ReadOnly Property Rows As Range Implements Range.Rows
            Get
                Return New RangeClass(Sheet, Areas0, RangeKind.Rows)
            End Get
        End Property

        Public ReadOnly Property Columns As Range Implements Range.Columns
            Get
                Return New RangeClass(Sheet, Areas0, RangeKind.Columns)
            End Get
        End Property

        Public ReadOnly Property EntireColumn As Range Implements Range.EntireColumn
            Get
                Return New RangeClass(Sheet, Areas0.Select(Function(a) New Area(1, a.C1, WorksheetClass.MaxRows, a.C2)).ToList(), RangeKind.Columns)
            End Get
        End Property

        Public ReadOnly Property Areas As Areas Implements Range.Areas
            Get
                Return New AreasClass(Areas0.Select(Function(a) New RangeClass(Sheet, a.R1, a.C1, a.R2, a.C2)).ToList())
            End Get
        End Property

        Public ReadOnly Property Count As Integer Implements Range.Count
            Get
                Select Case _Kind
                    Case RangeKind.Rows
                        Return First.R2 - First.R1 + 1
                    Case RangeKind.Columns
                        Return First.C2 - First.C1 + 1
                End Select
                Return Areas0.Sum(Function(a) (a.R2 - a.R1 + 1) * (a.C2 - a.C1 + 1))
            End Get
        End Property

        Public ReadOnly Property Row As Integer Implements Range.Row
            Get
                Return First.R1
            End Get
        End Property

        Public ReadOnly Property Column As Integer Implements Range.Column
            Get
                Return First.C1
            End Get
        End Property

        Public ReadOnly Property Address(Optional RowAbsolute As Object = Nothing, Optional ColumnAbsolute As Object = Nothing,
                                         Optional ReferenceStyle As XlReferenceStyle = XlReferenceStyle.xlA1,
                                         Optional External As Object = Nothing, Optional RelativeTo As Object = Nothing) As String Implements Range.Address
            Get
                Dim rowAbs = Flag(RowAbsolute, True), colAbs = Flag(ColumnAbsolute, True)
                Dim cell = Function(r As Integer, c As Integer) As String
                               ' R1C1 addresses are always absolute here; Excel writes relative
                               ' parts such as R[1]C[-1] when RowAbsolute or ColumnAbsolute is
                               ' False.
                               If ReferenceStyle = XlReferenceStyle.xlR1C1 Then Return "R" & r & "C" & c
                               Return If(colAbs, "$", "") & ColumnName(c) & If(rowAbs, "$", "") & r
                           End Function
                Dim parts = Areas0.Select(Function(a) If(a.R1 = a.R2 AndAlso a.C1 = a.C2, cell(a.R1, a.C1), cell(a.R1, a.C1) & ":" & cell(a.R2, a.C2)))
                Dim text = String.Join(",", parts)
                ' The sheet name is never quoted here, where Excel writes 'My sheet' in quotes for
                ' a name with spaces.
                If Flag(External, False) Then text = "[" & Sheet.Book.Name & "]" & Sheet.SheetName & "!" & text
                Return text
            End Get
        End Property

        Public ReadOnly Property Offset(Optional RowOffset As Object = Nothing, Optional ColumnOffset As Object = Nothing) As Range Implements Range.Offset
            Get
                Dim dr = If(Missing(RowOffset), 0, CInt(RowOffset)), dc = If(Missing(ColumnOffset), 0, CInt(ColumnOffset))
                Dim moved = Areas0.Select(Function(a) New Area(a.R1 + dr, a.C1 + dc, a.R2 + dr, a.C2 + dc)).ToList()
                If moved.Any(Function(a) a.R1 < 1 OrElse a.C1 < 1 OrElse a.R2 > WorksheetClass.MaxRows OrElse a.C2 > WorksheetClass.MaxColumns) Then
                    Throw Fail("The offset leaves the sheet.")
                End If
                Return New RangeClass(Sheet, moved)
            End Get
        End Property

        Public ReadOnly Property Resize(Optional RowSize As Object = Nothing, Optional ColumnSize As Object = Nothing) As Range Implements Range.Resize
            Get
                Dim rows = If(Missing(RowSize), First.R2 - First.R1 + 1, CInt(RowSize))
                Dim cols = If(Missing(ColumnSize), First.C2 - First.C1 + 1, CInt(ColumnSize))
                Return New RangeClass(Sheet, First.R1, First.C1, First.R1 + rows - 1, First.C1 + cols - 1)
            End Get
        End Property

        ''' <summary>A cell's value; for several cells a 1-based array of the first area's values.</summary>
        Public Property Value2 As Object Implements Range.Value2
            Get
                If Count = 1 OrElse _Kind <> RangeKind.Cells AndAlso First.R1 = First.R2 AndAlso First.C1 = First.C2 Then
                    Return Sheet.Cell(First.R1, First.C1, False)?.Value
                End If
                Dim rows = First.R2 - First.R1 + 1, cols = First.C2 - First.C1 + 1
                Dim values = CType(Array.CreateInstance(GetType(Object), New Integer() {rows, cols}, New Integer() {1, 1}), Object(,))
                For r = 1 To rows
                    For c = 1 To cols
                        values(r, c) = Sheet.Cell(First.R1 + r - 1, First.C1 + c - 1, False)?.Value
                    Next
                Next
                Return values
            End Get
            Set(value As Object)
                Dim block = TryCast(value, Array)
                ' A one-dimensional array is not spread along a row as Excel does: it falls to the
                ' loop below, and Stored writes the array's ToString text into every cell.
                If block IsNot Nothing AndAlso block.Rank = 2 Then
                    ' Cells beyond the array are left as they were, where Excel fills them with
                    ' #N/A.
                    Dim rows = Math.Min(block.GetLength(0), First.R2 - First.R1 + 1), cols = Math.Min(block.GetLength(1), First.C2 - First.C1 + 1)
                    For r = 0 To rows - 1
                        For c = 0 To cols - 1
                            Sheet.Cell(First.R1 + r, First.C1 + c, True).Value = Stored(block.GetValue(block.GetLowerBound(0) + r, block.GetLowerBound(1) + c))
                        Next
                    Next
                    Sheet.Book.App.Changed(Me)
                    Return
                End If
                For Each p In Positions()
                    Sheet.Cell(p.Item1, p.Item2, True).Value = Stored(value)
                Next
                Sheet.Book.App.Changed(Me)
            End Set
        End Property

        ''' <summary>The first cell's value as Excel shows it.</summary>
        Public ReadOnly Property Text As Object Implements Range.Text
            Get
                Return Shown(Sheet.Cell(First.R1, First.C1, False)?.Value)
            End Get
        End Property

        Public ReadOnly Property Comment As Comment Implements Range.Comment
            Get
                Return Sheet.Cell(First.R1, First.C1, False)?.Comment
            End Get
        End Property

        Public Function AddComment(Optional Text As Object = Nothing) As Comment Implements Range.AddComment
            Dim cd = Sheet.Cell(First.R1, First.C1, True)
            If cd.Comment IsNot Nothing Then Throw Fail("The cell already has a comment.")
            cd.Comment = New CommentClass(Sheet, First.R1, First.C1, If(Missing(Text), "", CStr(Text)))
            Return cd.Comment
        End Function

        Public Sub ClearComments() Implements Range.ClearComments
            For Each p In Positions()
                Dim cd = Sheet.Cell(p.Item1, p.Item2, False)
                If cd IsNot Nothing Then cd.Comment = Nothing
            Next
        End Sub

        Public Function Clear() As Object Implements Range.Clear
            For Each p In Positions()
                ' Removes value, comment and formats as Excel does, but raises no SheetChange,
                ' which Excel fires for Clear.
                Sheet.CellMap.Remove(CLng(p.Item1) * WorksheetClass.MaxColumns + p.Item2)
            Next
            Return True
        End Function

        Public Function ClearContents() As Object Implements Range.ClearContents
            For Each p In Positions()
                Dim cd = Sheet.Cell(p.Item1, p.Item2, False)
                If cd IsNot Nothing Then cd.Value = Nothing
            Next
            Sheet.Book.App.Changed(Me)
            Return True
        End Function

        Public Function [Select]() As Object Implements Range.Select
            ' Excel fails when the range's sheet is not the active one; this stub activates the
            ' sheet first and then selects.
            Sheet.Activate()
            Sheet.Book.App.CurrentSelection = Me
            Return True
        End Function

        Public Function Activate() As Object Implements Range.Activate
            Return [Select]()
        End Function

        ''' <summary>Column widths are not kept: fitting them changes nothing that can be read.</summary>
        Public Function AutoFit() As Object Implements Range.AutoFit
            Return True
        End Function

        Public ReadOnly Property Font As Font Implements Range.Font
            Get
                Return New FontClass(Me)
            End Get
        End Property

        Public ReadOnly Property Borders As Borders Implements Range.Borders
            Get
                Return New BordersClass(Me)
            End Get
        End Property

        Public ReadOnly Property Interior As Interior Implements Range.Interior
            Get
                Return New InteriorClass(Me)
            End Get
        End Property

        ''' <summary>Positions in points, on columns 48 points wide and rows 15 points high.</summary>
        Public ReadOnly Property Left As Object Implements Range.Left
            Get
                Return (First.C1 - 1) * 48.0
            End Get
        End Property

        Public ReadOnly Property Top As Object Implements Range.Top
            Get
                Return (First.R1 - 1) * 15.0
            End Get
        End Property

        Public ReadOnly Property Width As Object Implements Range.Width
            Get
                Return (First.C2 - First.C1 + 1) * 48.0
            End Get
        End Property

        Public ReadOnly Property Height As Object Implements Range.Height
            Get
                Return (First.R2 - First.R1 + 1) * 15.0
            End Get
        End Property

        Friend Iterator Function CellData(create As Boolean) As IEnumerable(Of CellData)
            For Each p In Positions()
                Dim cd = Sheet.Cell(p.Item1, p.Item2, create)
                If cd IsNot Nothing Then Yield cd
            Next
        End Function

        ''' <summary>The cells whose given edge lies on the given border of the range.</summary>
        Friend Iterator Function EdgeCells(index As XlBordersIndex) As IEnumerable(Of CellData)
            For Each a In Areas0
                For r = a.R1 To a.R2
                    For c = a.C1 To a.C2
                        Dim onEdge = (index = XlBordersIndex.xlEdgeLeft AndAlso c = a.C1) OrElse (index = XlBordersIndex.xlEdgeRight AndAlso c = a.C2) OrElse
                                     (index = XlBordersIndex.xlEdgeTop AndAlso r = a.R1) OrElse (index = XlBordersIndex.xlEdgeBottom AndAlso r = a.R2) OrElse
                                     (index = XlBordersIndex.xlInsideVertical AndAlso c < a.C2) OrElse (index = XlBordersIndex.xlInsideHorizontal AndAlso r < a.R2)
                        If onEdge Then Yield Sheet.Cell(r, c, True)
                    Next
                Next
            Next
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Select Case _Kind
                Case RangeKind.Rows
                    Return Enumerable.Range(1, Count).Select(Function(i) Item(i)).GetEnumerator()
                Case RangeKind.Columns
                    Return Enumerable.Range(1, Count).Select(Function(i) Item(i)).GetEnumerator()
            End Select
            Return Positions().Select(Function(p) CellAt(p.Item1, p.Item2)).GetEnumerator()
        End Function
    End Class

    Friend Class AreasClass
        Implements Areas
        Private ReadOnly _List As List(Of RangeClass)

        Sub New(list As List(Of RangeClass))
            _List = list
        End Sub

        Public ReadOnly Property Count As Integer Implements Areas.Count
            Get
                Return _List.Count
            End Get
        End Property

        Default Public ReadOnly Property Item(Index As Integer) As Range Implements Areas.Item
            Get
                Return _List(Index - 1)
            End Get
        End Property

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return _List.GetEnumerator()
        End Function
    End Class

    ''' <summary>Font settings, written to every cell of the range and read from its first.</summary>
    Friend Class FontClass
        Implements Font
        Private ReadOnly _Range As RangeClass

        Sub New(range As RangeClass)
            _Range = range
        End Sub

        Private Property Setting(key As String) As Object
            Get
                Dim value As Object = Nothing
                Dim cd = _Range.Sheet.Cell(_Range.Row, _Range.Column, False)
                If cd IsNot Nothing Then cd.Font.TryGetValue(key, value)
                ' Read from the first cell only: where the cells differ, Excel gives Null, and an
                ' unset Size or Color gives Nothing here rather than the workbook's default font
                ' size and colour.
                Return If(value, If(key = "Bold" OrElse key = "Italic", CObj(False), Nothing))
            End Get
            Set(value As Object)
                For Each cd In _Range.CellData(True)
                    cd.Font(key) = value
                Next
            End Set
        End Property

        Public Property Bold As Object Implements Font.Bold
            Get
                Return Setting("Bold")
            End Get
            Set(value As Object)
                Setting("Bold") = value
            End Set
        End Property

        Public Property Italic As Object Implements Font.Italic
            Get
                Return Setting("Italic")
            End Get
            Set(value As Object)
                Setting("Italic") = value
            End Set
        End Property

        Public Property Color As Object Implements Font.Color
            Get
                Return Setting("Color")
            End Get
            Set(value As Object)
                Setting("Color") = value
            End Set
        End Property

        Public Property Size As Object Implements Font.Size
            Get
                Return Setting("Size")
            End Get
            Set(value As Object)
                Setting("Size") = value
            End Set
        End Property
    End Class

    ''' <summary>One border of a range (or all of them), kept as the edges of its cells.</summary>
    Friend Class BorderClass
        Implements Border
        Private ReadOnly _Range As RangeClass
        Private ReadOnly _Indexes As XlBordersIndex()

        Sub New(range As RangeClass, ParamArray indexes As XlBordersIndex())
            _Range = range
            _Indexes = indexes
        End Sub

        Private Property Setting(key As String) As Object
            Get
                For Each index In _Indexes
                    For Each cd In _Range.EdgeCells(index)
                        Dim edge As Dictionary(Of String, Object) = Nothing
                        Dim value As Object = Nothing
                        If cd.Edges.TryGetValue(index, edge) AndAlso edge.TryGetValue(key, value) Then Return value
                        Return If(key = "LineStyle", CObj(XlLineStyle.xlLineStyleNone), Nothing)
                    Next
                Next
                Return Nothing
            End Get
            Set(value As Object)
                ' Each cell keeps its own edges, so A1's right edge and B1's left edge are set
                ' apart; in Excel they are one and the same line.
                For Each index In _Indexes
                    For Each cd In _Range.EdgeCells(index).ToList()
                        If Not cd.Edges.ContainsKey(index) Then cd.Edges(index) = New Dictionary(Of String, Object)
                        cd.Edges(index)(key) = value
                    Next
                Next
            End Set
        End Property

        Public Property LineStyle As Object Implements Border.LineStyle
            Get
                Return Setting("LineStyle")
            End Get
            Set(value As Object)
                Setting("LineStyle") = value
            End Set
        End Property

        Public Property Weight As Object Implements Border.Weight
            Get
                Return Setting("Weight")
            End Get
            Set(value As Object)
                Setting("Weight") = value
            End Set
        End Property

        Public Property Color As Object Implements Border.Color
            Get
                Return Setting("Color")
            End Get
            Set(value As Object)
                Setting("Color") = value
            End Set
        End Property
    End Class

    Friend Class BordersClass
        Implements Borders
        Private ReadOnly _Range As RangeClass
        Private ReadOnly _All As BorderClass

        Sub New(range As RangeClass)
            _Range = range
            _All = New BorderClass(range, XlBordersIndex.xlEdgeLeft, XlBordersIndex.xlEdgeTop, XlBordersIndex.xlEdgeBottom,
                                   XlBordersIndex.xlEdgeRight, XlBordersIndex.xlInsideVertical, XlBordersIndex.xlInsideHorizontal)
        End Sub

        Default Public ReadOnly Property Item(Index As XlBordersIndex) As Border Implements Borders.Item
            Get
                Return New BorderClass(_Range, Index)
            End Get
        End Property

        Public Property LineStyle As Object Implements Borders.LineStyle
            Get
                Return _All.LineStyle
            End Get
            Set(value As Object)
                _All.LineStyle = value
            End Set
        End Property

        Public Property Weight As Object Implements Borders.Weight
            Get
                Return _All.Weight
            End Get
            Set(value As Object)
                _All.Weight = value
            End Set
        End Property

        Public Property Color As Object Implements Borders.Color
            Get
                Return _All.Color
            End Get
            Set(value As Object)
                _All.Color = value
            End Set
        End Property
    End Class

    Friend Class InteriorClass
        Implements Interior
        Private ReadOnly _Range As RangeClass

        Sub New(range As RangeClass)
            _Range = range
        End Sub

        Public Property Color As Object Implements Interior.Color
            Get
                ' An unfilled cell gives Nothing here, where Excel reports the colour white.
                Return _Range.Sheet.Cell(_Range.Row, _Range.Column, False)?.Interior
            End Get
            Set(value As Object)
                For Each cd In _Range.CellData(True)
                    cd.Interior = value
                Next
            End Set
        End Property
    End Class

    ''' <summary>A cell's comment.</summary>
    <Serializable>
    Friend Class CommentClass
        Implements Comment
        Private ReadOnly _Sheet As WorksheetClass
        Private ReadOnly _Row, _Column As Integer
        Private _Text As String

        Sub New(sheet As WorksheetClass, row As Integer, column As Integer, text As String)
            _Sheet = sheet
            _Row = row
            _Column = column
            _Text = text
        End Sub

        Public ReadOnly Property Application As Application Implements Comment.Application
            Get
                Return _Sheet.Book.App
            End Get
        End Property

        Public ReadOnly Property Parent As Object Implements Comment.Parent
            Get
                Return New RangeClass(_Sheet, _Row, _Column, _Row, _Column)
            End Get
        End Property

        ''' <summary>The comment's text; given a text, replaces it (or, from Start on, inserts or overwrites).</summary>
        Public Function Text(Optional NewText As Object = Nothing, Optional Start As Object = Nothing, Optional Overwrite As Object = Nothing) As String Implements Comment.Text
            If Not Missing(NewText) Then
                If Missing(Start) Then
                    _Text = CStr(NewText)
                Else
                    Dim at = Math.Min(CInt(Start) - 1, _Text.Length)
                    Dim rest = If(Flag(Overwrite, False), _Text.Substring(Math.Min(_Text.Length, at + CStr(NewText).Length)), _Text.Substring(at))
                    _Text = _Text.Substring(0, at) & CStr(NewText) & rest
                End If
            End If
            Return _Text
        End Function

        Public Sub Delete() Implements Comment.Delete
            Dim cd = _Sheet.Cell(_Row, _Column, False)
            If cd IsNot Nothing AndAlso cd.Comment Is Me Then cd.Comment = Nothing
        End Sub
    End Class

    Friend Class CommentsClass
        Implements Comments
        Private ReadOnly _List As List(Of CommentClass)

        Sub New(list As List(Of CommentClass))
            _List = list
        End Sub

        Public ReadOnly Property Count As Integer Implements Comments.Count
            Get
                Return _List.Count
            End Get
        End Property

        Default Public ReadOnly Property Item(Index As Integer) As Comment Implements Comments.Item
            Get
                Return _List(Index - 1)
            End Get
        End Property

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return _List.GetEnumerator()
        End Function
    End Class

    ''' <summary>A defined name of a workbook and the reference it stands for (=Sheet1!$A$1:$B$2).</summary>
    <Serializable>
    Friend Class NameClass
        Implements Name
        Private ReadOnly _Book As WorkbookClass
        Friend NameText As String
        Private _RefersTo As String

        Sub New(book As WorkbookClass, name As String, refersTo As String)
            _Book = book
            NameText = name
            _RefersTo = refersTo
        End Sub

        Public Property Name As String Implements Name.Name
            Get
                Return NameText
            End Get
            Set(value As String)
                NameText = value
            End Set
        End Property

        Public Property RefersTo As Object Implements Name.RefersTo
            Get
                Return _RefersTo
            End Get
            Set(value As Object)
                _RefersTo = NamesClass.Reference(value)
            End Set
        End Property

        Public ReadOnly Property RefersToRange As Range Implements Name.RefersToRange
            Get
                Dim text = _RefersTo.TrimStart("="c)
                If text.IndexOf("!"c) < 0 Then Throw Fail("The name refers to no range.")
                Dim range = RangeClass.Parse(_Book.SheetList(0), text)
                If range Is Nothing Then Throw Fail("The name refers to no range.")
                Return range
            End Get
        End Property

        Public Sub Delete() Implements Name.Delete
            _Book.NameList.Remove(Me)
        End Sub
    End Class

    Friend Class NamesClass
        Implements Names
        Private ReadOnly _Book As WorkbookClass

        Sub New(book As WorkbookClass)
            _Book = book
        End Sub

        Friend Shared Function Reference(refersTo As Object) As String
            Dim range = TryCast(refersTo, RangeClass)
            ' The sheet name is not quoted, where Excel's RefersTo puts a name with spaces in
            ' quotes; Parse still finds the sheet, because SheetNamed trims quotes and matches the
            ' bare name.
            If range IsNot Nothing Then Return "=" & range.Sheet.SheetName & "!" & range.Address
            Dim text = CStr(refersTo)
            Return If(text.StartsWith("="), text, "=" & text)
        End Function

        Private ReadOnly Property Sorted As List(Of NameClass)
            Get
                Return _Book.NameList.OrderBy(Function(n) n.NameText, StringComparer.OrdinalIgnoreCase).ToList()
            End Get
        End Property

        Public ReadOnly Property Count As Integer Implements Names.Count
            Get
                Return _Book.NameList.Count
            End Get
        End Property

        Default Public ReadOnly Property Item(Index As Object, Optional IndexLocal As Object = Nothing,
                                              Optional RefersTo As Object = Nothing) As Name Implements Names.Item
            Get
                If TypeOf Index Is String Then
                    Dim defined = _Book.NameList.FirstOrDefault(Function(n) String.Equals(n.NameText, CStr(Index), StringComparison.OrdinalIgnoreCase))
                    If defined Is Nothing Then Throw Fail("No name " & CStr(Index))
                    Return defined
                End If
                Return Sorted(CInt(Index) - 1)
            End Get
        End Property

        ''' <summary>Defines a name; a name already defined is pointed at the new reference.</summary>
        Public Function Add(Optional Name As Object = Nothing, Optional RefersTo As Object = Nothing, Optional Visible As Object = Nothing,
                            Optional MacroType As Object = Nothing, Optional ShortcutKey As Object = Nothing, Optional Category As Object = Nothing,
                            Optional NameLocal As Object = Nothing, Optional RefersToLocal As Object = Nothing,
                            Optional CategoryLocal As Object = Nothing, Optional RefersToR1C1 As Object = Nothing,
                            Optional RefersToR1C1Local As Object = Nothing) As Name Implements Names.Add
            Dim text = CStr(Name)
            If Not Regex.IsMatch(text, "^[A-Za-z_\\][A-Za-z0-9_.]*$") OrElse RangeClass.Parse(_Book.SheetList(0), text) IsNot Nothing Then
                Throw Fail("The name is not valid: " & text)
            End If
            Dim defined = _Book.NameList.FirstOrDefault(Function(n) String.Equals(n.NameText, text, StringComparison.OrdinalIgnoreCase))
            If defined Is Nothing Then
                defined = New NameClass(_Book, text, Reference(RefersTo))
                _Book.NameList.Add(defined)
            Else
                defined.RefersTo = RefersTo
            End If
            Return defined
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return Sorted.GetEnumerator()
        End Function
    End Class

    ''' <summary>A picture on a sheet.</summary>
    <Serializable>
    Friend Class ShapeClass
        Implements Shape
        Private ReadOnly _Sheet As WorksheetClass
        Private ReadOnly _OriginalWidth, _OriginalHeight As Single
        Friend ReadOnly FileName As String

        Sub New(sheet As WorksheetClass, name As String, fileName As String, left As Single, top As Single, width As Single, height As Single)
            _Sheet = sheet
            Me.Name = name
            Me.FileName = fileName
            Me.Left = left
            Me.Top = top
            _OriginalWidth = width
            _OriginalHeight = height
            Me.Width = width
            Me.Height = height
        End Sub

        Public Property Name As String Implements Shape.Name
        Public Property AlternativeText As String = "" Implements Shape.AlternativeText
        Public Property Left As Single Implements Shape.Left
        Public Property Top As Single Implements Shape.Top
        Public Property Width As Single Implements Shape.Width
        Public Property Height As Single Implements Shape.Height

        Public ReadOnly Property TopLeftCell As Range Implements Shape.TopLeftCell
            Get
                Dim r = CInt(Math.Floor(Top / 15)) + 1, c = CInt(Math.Floor(Left / 48)) + 1
                Return New RangeClass(_Sheet, r, c, r, c)
            End Get
        End Property

        Public Sub ScaleHeight(Factor As Single, RelativeToOriginalSize As MsoTriState, Optional Scale As Object = Nothing) Implements Shape.ScaleHeight
            Height = If(RelativeToOriginalSize = MsoTriState.msoTrue, _OriginalHeight, Height) * Factor
        End Sub

        Public Sub ScaleWidth(Factor As Single, RelativeToOriginalSize As MsoTriState, Optional Scale As Object = Nothing) Implements Shape.ScaleWidth
            Width = If(RelativeToOriginalSize = MsoTriState.msoTrue, _OriginalWidth, Width) * Factor
        End Sub

        Public Sub Delete() Implements Shape.Delete
            _Sheet.ShapeList.Remove(Me)
        End Sub
    End Class

    Friend Class ShapesClass
        Implements Shapes
        Private ReadOnly _Sheet As WorksheetClass

        Sub New(sheet As WorksheetClass)
            _Sheet = sheet
        End Sub

        Public ReadOnly Property Count As Integer Implements Shapes.Count
            Get
                Return _Sheet.ShapeList.Count
            End Get
        End Property

        Public Function Item(Index As Object) As Shape Implements Shapes.Item
            If TypeOf Index Is String Then
                Dim shape = _Sheet.ShapeList.FirstOrDefault(Function(s) s.Name = CStr(Index))
                If shape Is Nothing Then Throw Fail("No shape " & CStr(Index))
                Return shape
            End If
            Return _Sheet.ShapeList(CInt(Index) - 1)
        End Function

        ''' <summary>Places a picture file; a size of -1 takes the picture's own size (96 pixels an inch).</summary>
        Public Function AddPicture(Filename As String, LinkToFile As MsoTriState, SaveWithDocument As MsoTriState,
                                   Left As Single, Top As Single, Width As Single, Height As Single) As Shape Implements Shapes.AddPicture
            ' LinkToFile and SaveWithDocument are ignored: the shape keeps only FileName, and
            ' nothing of the picture is embedded, as Excel does when SaveWithDocument is True.
            If Not IO.File.Exists(Filename) Then Throw Fail("The picture file could not be found: " & Filename)
            If Width < 0 OrElse Height < 0 Then
                Using image = System.Drawing.Image.FromFile(Filename)
                    If Width < 0 Then Width = image.Width * 0.75F
                    If Height < 0 Then Height = image.Height * 0.75F
                End Using
            End If
            _Sheet.PicturesAdded += 1
            Dim shape As New ShapeClass(_Sheet, "Picture " & _Sheet.PicturesAdded, Filename, Left, Top, Width, Height)
            _Sheet.ShapeList.Add(shape)
            Return shape
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return _Sheet.ShapeList.ToList().GetEnumerator()
        End Function
    End Class

End Namespace

Namespace Microsoft.Office.Core

    <Serializable>
    Friend Class DocumentPropertyClass
        Implements DocumentProperty
        Private ReadOnly _List As DocumentPropertiesClass
        Private ReadOnly _Type As MsoDocProperties

        Sub New(list As DocumentPropertiesClass, name As String, type As MsoDocProperties, value As Object)
            _List = list
            Me.Name = name
            _Type = type
            Me.Value = value
        End Sub

        Public Property Name As String Implements DocumentProperty.Name
        Public Property Value As Object Implements DocumentProperty.Value

        Public ReadOnly Property Type As MsoDocProperties Implements DocumentProperty.Type
            Get
                Return _Type
            End Get
        End Property

        Public Sub Delete() Implements DocumentProperty.Delete
            _List.Items.Remove(Me)
        End Sub
    End Class

    ''' <summary>A workbook's custom document properties.</summary>
    <Serializable>
    Friend Class DocumentPropertiesClass
        Implements DocumentProperties
        Friend ReadOnly Items As New List(Of DocumentPropertyClass)

        Public ReadOnly Property Count As Integer Implements DocumentProperties.Count
            Get
                Return Items.Count
            End Get
        End Property

        Default Public ReadOnly Property Item(Index As Object) As DocumentProperty Implements DocumentProperties.Item
            Get
                If TypeOf Index Is String Then
                    Dim found = Items.FirstOrDefault(Function(p) String.Equals(p.Name, CStr(Index), StringComparison.OrdinalIgnoreCase))
                    If found Is Nothing Then Throw New COMException("No document property " & CStr(Index))
                    Return found
                End If
                Return Items(CInt(Index) - 1)
            End Get
        End Property

        Public Function Add(Name As String, LinkToContent As Boolean, Optional Type As Object = Nothing, Optional Value As Object = Nothing,
                            Optional LinkSource As Object = Nothing) As DocumentProperty Implements DocumentProperties.Add
            If Items.Any(Function(p) String.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase)) Then
                Throw New COMException("The document property exists already: " & Name)
            End If
            ' LinkToContent and LinkSource are ignored: the property holds Value as given, where
            ' Office ties a linked property to the content that LinkSource names.
            Dim added As New DocumentPropertyClass(Me, Name, CType(Type, MsoDocProperties), Value)
            Items.Add(added)
            Return added
        End Function

        Public Function GetEnumerator() As IEnumerator Implements IEnumerable.GetEnumerator
            Return Items.ToList().GetEnumerator()
        End Function
    End Class

End Namespace
