' Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): the types and members the
' add-in calls, declared as COM interfaces so that C# reaches the indexed properties (Range[...],
' Offset[...], Address[...]) as it does in Excel. The workbook behind them is held in memory
' (src/ExcelWorkbook.vb); an example or a test creates an Application and fills it. Members that
' Excel's library types as Object are dynamic here, as the add-in uses them.
Imports System.Collections
Imports System.Runtime.CompilerServices
Imports System.Runtime.InteropServices
Imports XApplication = Microsoft.Office.Interop.Excel.Application
Imports XWorkbooks = Microsoft.Office.Interop.Excel.Workbooks
Imports XWorkbook = Microsoft.Office.Interop.Excel.Workbook
Imports XSheets = Microsoft.Office.Interop.Excel.Sheets
Imports XWorksheet = Microsoft.Office.Interop.Excel.Worksheet
Imports XRange = Microsoft.Office.Interop.Excel.Range
Imports XComment = Microsoft.Office.Interop.Excel.Comment
Imports XComments = Microsoft.Office.Interop.Excel.Comments
Imports XName = Microsoft.Office.Interop.Excel.Name
Imports XNames = Microsoft.Office.Interop.Excel.Names
Imports XShape = Microsoft.Office.Interop.Excel.Shape
Imports XShapes = Microsoft.Office.Interop.Excel.Shapes
Imports XFont = Microsoft.Office.Interop.Excel.Font
Imports XBorders = Microsoft.Office.Interop.Excel.Borders
Imports XBorder = Microsoft.Office.Interop.Excel.Border
Imports XInterior = Microsoft.Office.Interop.Excel.Interior
Imports XAreas = Microsoft.Office.Interop.Excel.Areas
Imports MsoTriState = Microsoft.Office.Core.MsoTriState

Namespace Microsoft.Office.Interop.Excel

    ''' <summary>
    ''' Declares Excel's object model as enums and COM interfaces. Application joins _Application
    ''' with the SheetChange event of AppEvents_Event, and its CoClass attribute names
    ''' ApplicationClass, so New Application() builds that class. Workbooks, sheets, ranges, names,
    ''' comments, shapes and the format objects are all reached from it through the properties
    ''' declared below.
    ''' </summary>
    Public Enum XlReferenceStyle
        xlA1 = 1
        xlR1C1 = -4150
    End Enum

    Public Enum XlApplicationInternational
        xlCountryCode = 1
        xlCountrySetting = 2
        xlDecimalSeparator = 3
        xlThousandsSeparator = 4
        xlListSeparator = 5
        xlNonEnglishFunctions = 34
    End Enum

    ''' <summary>
    ''' Excel's XlBordersIndex also has xlDiagonalDown and xlDiagonalUp, which this stub does not
    ''' declare.
    ''' </summary>
    Public Enum XlBordersIndex
        xlEdgeLeft = 7
        xlEdgeTop = 8
        xlEdgeBottom = 9
        xlEdgeRight = 10
        xlInsideVertical = 11
        xlInsideHorizontal = 12
    End Enum

    ''' <summary>
    ''' Excel's XlLineStyle also has dashed, dotted and double styles; this stub declares only these
    ''' two.
    ''' </summary>
    Public Enum XlLineStyle
        xlContinuous = 1
        xlLineStyleNone = -4142
    End Enum

    Public Enum XlBorderWeight
        xlHairline = 1
        xlThin = 2
        xlMedium = -4138
        xlThick = 4
    End Enum

    <ComImport, Guid("b8cff80a-815f-49f2-aee2-808a52edd34b")>
    Public Interface _Application
        ReadOnly Property Application As XApplication
        ReadOnly Property Workbooks As XWorkbooks
        ReadOnly Property ActiveWorkbook As XWorkbook
        <Dynamic> ReadOnly Property ActiveSheet As Object
        ReadOnly Property ActiveCell As XRange
        <Dynamic> ReadOnly Property Selection As Object
        Property DisplayAlerts As Boolean
        Property EnableEvents As Boolean
        Property ScreenUpdating As Boolean
        <Dynamic> Property StatusBar As Object
        ReadOnly Property Version As String
        ReadOnly Property CommandBars As Microsoft.Office.Core.CommandBars
        ReadOnly Property LanguageSettings As Microsoft.Office.Core.LanguageSettings
        <Dynamic> ReadOnly Property International(Optional Index As Object = Nothing) As Object
        Function InputBox(Prompt As String, Optional Title As Object = Nothing, Optional [Default] As Object = Nothing,
                          Optional Left As Object = Nothing, Optional Top As Object = Nothing, Optional HelpFile As Object = Nothing,
                          Optional HelpContextID As Object = Nothing, Optional Type As Object = Nothing) As Object
        Function Intersect(Arg1 As XRange, Arg2 As XRange) As XRange
        Function Union(Arg1 As XRange, Arg2 As XRange) As XRange
    End Interface

    Public Delegate Sub AppEvents_SheetChangeEventHandler(Sh As Object, Target As XRange)

    ''' <summary>Excel's events: SheetChange follows a change of cells, while EnableEvents is on.</summary>
    <ComImport, Guid("21314e91-4c98-4452-bb1b-e73b54030f9f")>
    Public Interface AppEvents_Event
        ''' <summary>
        ''' SheetChange is the only application event this stub declares; Excel's AppEvents has many
        ''' more, such as SheetActivate and WorkbookOpen.
        ''' </summary>
        Event SheetChange As AppEvents_SheetChangeEventHandler
    End Interface

    <ComImport, Guid("90c60b65-4beb-4f47-9c33-c7dd32e8dffd"), CoClass(GetType(ApplicationClass))>
    Public Interface Application
        Inherits _Application, AppEvents_Event
    End Interface

    <ComImport, Guid("306a8ddb-7ffd-4250-a5d6-80c6232f4057")>
    Public Interface Workbooks
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Default ReadOnly Property Item(Index As Object) As XWorkbook
        Function Add(Optional Template As Object = Nothing) As XWorkbook
        Function Open(Filename As String, Optional UpdateLinks As Object = Nothing, Optional [ReadOnly] As Object = Nothing,
                      Optional Format As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing,
                      Optional IgnoreReadOnlyRecommended As Object = Nothing, Optional Origin As Object = Nothing,
                      Optional Delimiter As Object = Nothing, Optional Editable As Object = Nothing, Optional Notify As Object = Nothing,
                      Optional Converter As Object = Nothing, Optional AddToMru As Object = Nothing, Optional Local As Object = Nothing,
                      Optional CorruptLoad As Object = Nothing) As XWorkbook
    End Interface

    <ComImport, Guid("44a878a2-dba5-44d9-8236-2320a78aec97")>
    Public Interface _Workbook
        ReadOnly Property Application As XApplication
        ReadOnly Property Name As String
        ReadOnly Property FullName As String
        ReadOnly Property Path As String
        ReadOnly Property [ReadOnly] As Boolean
        ReadOnly Property Worksheets As XSheets
        ReadOnly Property Sheets As XSheets
        <Dynamic> ReadOnly Property ActiveSheet As Object
        ReadOnly Property Names As XNames
        <Dynamic> ReadOnly Property CustomDocumentProperties As Object
        Sub Close(Optional SaveChanges As Object = Nothing, Optional Filename As Object = Nothing, Optional RouteWorkbook As Object = Nothing)
        Sub Save()
        Sub Activate()
    End Interface

    <ComImport, Guid("66c7d772-153a-4f94-96d7-733c0a0f8494")>
    Public Interface Workbook
        Inherits _Workbook
    End Interface

    <ComImport, Guid("119a6445-d3a0-4c36-b5a8-6ed96a420d78")>
    Public Interface Sheets
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        <Dynamic> Default ReadOnly Property Item(Index As Object) As Object
        Function Add(Optional Before As Object = Nothing, Optional After As Object = Nothing, Optional Count As Object = Nothing,
                     Optional Type As Object = Nothing) As <Dynamic> Object
    End Interface

    <ComImport, Guid("579bc9b9-8dc5-47d0-a9c5-c3a38589aa84")>
    Public Interface _Worksheet
        ReadOnly Property Application As XApplication
        <Dynamic> ReadOnly Property Parent As Object
        Property Name As String
        ReadOnly Property Index As Integer
        ReadOnly Property Cells As XRange
        ReadOnly Property Range(Cell1 As Object, Optional Cell2 As Object = Nothing) As XRange
        ReadOnly Property UsedRange As XRange
        ReadOnly Property Comments As XComments
        ReadOnly Property Shapes As XShapes
        Sub Activate()
        Sub [Select](Optional Replace As Object = Nothing)
    End Interface

    <ComImport, Guid("5404afdc-c4ac-4a51-bd4c-c12b23152489")>
    Public Interface Worksheet
        Inherits _Worksheet
    End Interface

    ''' <summary>A block of cells of one sheet: one or more rectangles (areas).</summary>
    <ComImport, Guid("80104e2a-88a8-4ab2-a3a8-936449646da7")>
    Public Interface Range
        Inherits IEnumerable
        ReadOnly Property Application As XApplication
        <Dynamic> ReadOnly Property Parent As Object
        ReadOnly Property Worksheet As XWorksheet
        <Dynamic> Default Property Item(RowIndex As Object, Optional ColumnIndex As Object = Nothing) As Object
        ReadOnly Property Cells As XRange
        ReadOnly Property Rows As XRange
        ReadOnly Property Columns As XRange
        ReadOnly Property EntireColumn As XRange
        ReadOnly Property Areas As XAreas
        ReadOnly Property Count As Integer
        ReadOnly Property Row As Integer
        ReadOnly Property Column As Integer
        ReadOnly Property Address(Optional RowAbsolute As Object = Nothing, Optional ColumnAbsolute As Object = Nothing,
                                  Optional ReferenceStyle As XlReferenceStyle = XlReferenceStyle.xlA1,
                                  Optional External As Object = Nothing, Optional RelativeTo As Object = Nothing) As String
        ReadOnly Property Offset(Optional RowOffset As Object = Nothing, Optional ColumnOffset As Object = Nothing) As XRange
        ReadOnly Property Resize(Optional RowSize As Object = Nothing, Optional ColumnSize As Object = Nothing) As XRange
        <Dynamic> Property Value2 As Object
        <Dynamic> ReadOnly Property Text As Object
        ReadOnly Property Comment As XComment
        Function AddComment(Optional Text As Object = Nothing) As XComment
        Sub ClearComments()
        Function Clear() As Object
        Function ClearContents() As Object
        Function [Select]() As Object
        Function Activate() As Object
        Function AutoFit() As Object
        ReadOnly Property Font As XFont
        ReadOnly Property Borders As XBorders
        ReadOnly Property Interior As XInterior
        <Dynamic> ReadOnly Property Left As Object
        <Dynamic> ReadOnly Property Top As Object
        <Dynamic> ReadOnly Property Width As Object
        <Dynamic> ReadOnly Property Height As Object
    End Interface

    <ComImport, Guid("c55511ef-bc3a-4eeb-9dc2-ac4e6cc0af80")>
    Public Interface Areas
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Default ReadOnly Property Item(Index As Integer) As XRange
    End Interface

    <ComImport, Guid("986def41-f2a0-4836-9d74-8cf4b388a5b0")>
    Public Interface Comment
        ReadOnly Property Application As XApplication
        <Dynamic> ReadOnly Property Parent As Object
        Function Text(Optional NewText As Object = Nothing, Optional Start As Object = Nothing, Optional Overwrite As Object = Nothing) As String
        Sub Delete()
    End Interface

    <ComImport, Guid("68d65888-1a8e-4f4c-a76c-2e13c5819c81")>
    Public Interface Comments
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Default ReadOnly Property Item(Index As Integer) As XComment
    End Interface

    <ComImport, Guid("32946785-850e-4717-a62b-e4972542ac20")>
    Public Interface Name
        Property Name As String
        <Dynamic> Property RefersTo As Object
        ReadOnly Property RefersToRange As XRange
        Sub Delete()
    End Interface

    <ComImport, Guid("c9c2908a-198d-4882-9af7-e43a9b8d8d5e")>
    Public Interface Names
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Default ReadOnly Property Item(Index As Object, Optional IndexLocal As Object = Nothing,
                                       Optional RefersTo As Object = Nothing) As XName
        Function Add(Optional Name As Object = Nothing, Optional RefersTo As Object = Nothing, Optional Visible As Object = Nothing,
                     Optional MacroType As Object = Nothing, Optional ShortcutKey As Object = Nothing, Optional Category As Object = Nothing,
                     Optional NameLocal As Object = Nothing, Optional RefersToLocal As Object = Nothing,
                     Optional CategoryLocal As Object = Nothing, Optional RefersToR1C1 As Object = Nothing,
                     Optional RefersToR1C1Local As Object = Nothing) As XName
    End Interface

    <ComImport, Guid("6f32e119-dd07-464c-94da-a0ffbf4f3a0d")>
    Public Interface Shape
        Property Name As String
        Property AlternativeText As String
        Property Left As Single
        Property Top As Single
        Property Width As Single
        Property Height As Single
        ReadOnly Property TopLeftCell As XRange
        Sub ScaleHeight(Factor As Single, RelativeToOriginalSize As MsoTriState, Optional Scale As Object = Nothing)
        Sub ScaleWidth(Factor As Single, RelativeToOriginalSize As MsoTriState, Optional Scale As Object = Nothing)
        Sub Delete()
    End Interface

    <ComImport, Guid("09a95a76-2ecf-4573-bea6-e2c1723b3432")>
    Public Interface Shapes
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Item(Index As Object) As XShape
        Function AddPicture(Filename As String, LinkToFile As MsoTriState, SaveWithDocument As MsoTriState,
                            Left As Single, Top As Single, Width As Single, Height As Single) As XShape
    End Interface

    <ComImport, Guid("2a8d5f00-7f38-4bd2-92c0-b664980aed5b")>
    Public Interface Font
        <Dynamic> Property Bold As Object
        <Dynamic> Property Italic As Object
        <Dynamic> Property Color As Object
        <Dynamic> Property Size As Object
    End Interface

    <ComImport, Guid("cc349bed-ccd3-463a-93d4-47c67d374060")>
    Public Interface Border
        <Dynamic> Property LineStyle As Object
        <Dynamic> Property Weight As Object
        <Dynamic> Property Color As Object
    End Interface

    <ComImport, Guid("c89016e3-8dd5-4afc-a547-b285284ca4f0")>
    Public Interface Borders
        Default ReadOnly Property Item(Index As XlBordersIndex) As XBorder
        <Dynamic> Property LineStyle As Object
        <Dynamic> Property Weight As Object
        <Dynamic> Property Color As Object
    End Interface

    <ComImport, Guid("d1338934-dc7d-4af9-aabe-536ebe4e2467")>
    Public Interface Interior
        <Dynamic> Property Color As Object
    End Interface

End Namespace
