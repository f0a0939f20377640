/*
 * Drives an Excel session by late binding: it starts or attaches to an Excel application, opens or
 * creates a workbook, and then reads, writes, formats, validates, prints, saves and closes through
 * reflection-based InvokeMember calls instead of compiled interop types. Three fields hold the
 * application, the current workbook and the current worksheet, and every operation reads them. A
 * caller must therefore call StartExcel or ConnectToExcel first, then OpenWorkbook or
 * AddNewWorkBook, before any range method can succeed. Each public method catches exceptions
 * itself and reports through a ReturnCodes value plus a ref error string rather than by throwing,
 * and QuitApplication ends the session by clearing all three fields.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;

namespace CustomReportsInt
{
    /// <summary>
    /// Every Excel object here is held as plain object and driven by member name strings, so those
    /// names must match the Excel object model exactly; a misspelt name only shows up at run time
    /// as an exception, which the method turns into Failure.
    /// </summary>
    class WrenchExcelLink
    {
        #region Enum
        /// <summary>
        /// Most methods yield only Success or Failure. NoWorksheet is produced only by
        /// ConnectToExcel, when the running Excel has no active workbook; in that case the
        /// application handle is already set even though the result is not Success.
        /// </summary>
        public enum ReturnCodes
        { Success=1,Failure=-1,NoWorksheet=0};
        /// <summary>
        /// In ConnectToExcel only Visible has an effect, and Invisible leaves the window as it was;
        /// StartExcel sets the window state explicitly for either value.
        /// </summary>
        public enum ShowMode
        { Visible=1,Invisible=0};
        /// <summary>
        /// CloseWorkbook tests only for Abandon, so any other value, including an undefined cast
        /// such as (SaveMode)0, takes the save-and-close path.
        /// </summary>
        public enum SaveMode
        { Save=1,Abandon=2};
        #endregion Enum
        #region Variables
        /// <summary>
        /// Bundle of cell format settings that AssignBorder applies in one pass: font colour and
        /// weight, interior pattern and colour, then line settings for each border. A fresh
        /// instance gives white, non-bold text on a white interior with no pattern, thin continuous
        /// outer edges in automatic colour, and no diagonals or inside vertical line, so callers
        /// change only the fields they need.
        /// </summary>
        public class BorderStyle
        {
            /// <summary>
            /// Enum values reach Excel as their underlying integers, because a late-bound COM call
            /// marshals an enum as its base type.
            /// </summary>
            public FontColorIndex FontColorIndex = FontColorIndex.FtColorIndexWhite;
            public Boolean FontBold = false;
            public XlPattern InteriorPattern = XlPattern.xlPatternNone;
            /// <summary>
            /// The interior colour reuses the font colour enum, so the same palette positions serve
            /// both text and cell fill.
            /// </summary>
            public FontColorIndex InteriorColourIndex = FontColorIndex.FtColorIndexWhite;
            /// <summary>
            /// The two diagonals and the inside vertical border receive only a line style; weight
            /// and colour are set only for the four outer edges.
            /// </summary>
            public XlLineStyle BrdDiagonalDownLineStyle = XlLineStyle.xlLineStyleNone;
            public XlLineStyle BrdDiagonalUpLineStyle = XlLineStyle.xlLineStyleNone;
            /// <summary>
            /// Each outer edge has a style, weight and colour triple, and AssignBorder writes them
            /// in that order for every edge.
            /// </summary>
            public XlLineStyle BrdEdgeLeftLineStyle = XlLineStyle.xlContinuous;
            public XlBorderWeight BrdEdgeLeftWeight = XlBorderWeight.xlThin;
            public XlColorIndex BrdEdgeLeftColorIndex = XlColorIndex.xlColorIndexAutomatic;
            public XlLineStyle BrdEdgeTopLineStyle = XlLineStyle.xlContinuous;
            public XlBorderWeight BrdEdgeTopWeight = XlBorderWeight.xlThin;
            public XlColorIndex BrdEdgeTopColorIndex = XlColorIndex.xlColorIndexAutomatic;
            public XlLineStyle BrdEdgeBottomLineStyle = XlLineStyle.xlContinuous;
            public XlBorderWeight BrdEdgeBottomWeight = XlBorderWeight.xlThin;
            public XlColorIndex BrdEdgeBottomColorIndex = XlColorIndex.xlColorIndexAutomatic;
            public XlLineStyle BrdEdgeRightLineStyle = XlLineStyle.xlContinuous;
            public XlBorderWeight BrdEdgeRightWeight = XlBorderWeight.xlThin;
            public XlColorIndex BrdEdgeRightColorIndex = XlColorIndex.xlColorIndexAutomatic;
            /// <summary>
            /// There is no setting for inside horizontal lines, so AssignBorder leaves those
            /// borders of a multi-row range as they are.
            /// </summary>
            public XlLineStyle BrdInsideVerticalLineStyle = XlLineStyle.xlLineStyleNone;
        }
        /// <summary>
        /// Settings for ValidateData. The type, alert style, operator and both formulas go
        /// positionally to Excel's Validation.Add, the flags and texts are then set one by one, and
        /// NumberFormat is written to the target cells even when no validation rule is added.
        /// </summary>
        public class Validation
        {
            /// <summary>
            /// The defaults describe an information-style list check; a list check takes its
            /// allowed values from Formula1, for example "Yes,No" for a two-item drop-down.
            /// </summary>
            public XlDVType DataValidateType = XlDVType.xlValidateList;
            public XlDVAlertStyle DataValidateAlertStyle = XlDVAlertStyle.xlValidAlertInformation;
            public XlFormatConditionOperator FormatConditionOperator = XlFormatConditionOperator.xlEqual;
            /// <summary>
            /// Left empty, this makes ValidateData skip Validation.Add and every setting after it,
            /// so with the default the call only changes the number format.
            /// </summary>
            public string Formula1 = string.Empty;
            /// <summary>
            /// Type.Missing marks the optional argument as omitted, so Add runs as if no second
            /// formula were given; a real value supplies the second bound that xlBetween and
            /// xlNotBetween use.
            /// </summary>
            public object Formula2 = Type.Missing;
            public bool IgnoreBlank = true;
            public bool InCellDropdown = true;
            public string InputTitle = string.Empty;
            public string InputMessage = string.Empty;
            public string ErrorTitle = string.Empty;
            public string ErrorMessage = string.Empty;
            public bool ShowError = true;
            /// <summary>
            /// "@" is Excel's text format, so an entry typed as 007 stays the text 007 instead of
            /// becoming the number 7.
            /// </summary>
            public string NumberFormat = "@";
        }
        /// <summary>
        /// Palette positions sent as plain integers to Font.ColorIndex and Interior.ColorIndex; the
        /// enum names a handful of them.
        /// </summary>
        public enum FontColorIndex
        {
            FtColorIndexPaleBlue = 37,
            FtColorIndexLightBlue = 41,
            FtColorIndexWhite = 2,
            FtColorIndexGrey = 15,
            FtColorIndexNone = 0
        }
        /// <summary>
        /// This enum and the Xl enums below copy the numeric values of Excel object model
        /// constants; only the integer reaches Excel through late binding, so changing a value here
        /// changes what Excel receives.
        /// </summary>
        public enum XlPattern
        {
            xlPatternVertical = -4166,
            xlPatternUp = -4162,
            xlPatternNone = -4142,
            xlPatternHorizontal = -4128,
            xlPatternGray75 = -4126,
            xlPatternGray50 = -4125,
            xlPatternGray25 = -4124,
            xlPatternDown = -4121,
            xlPatternAutomatic = -4105,
            xlPatternSolid = 1,
            xlPatternChecker = 9,
            xlPatternSemiGray75 = 10,
            xlPatternLightHorizontal = 11,
            xlPatternLightVertical = 12,
            xlPatternLightDown = 13,
            xlPatternLightUp = 14,
            xlPatternGrid = 15,
            xlPatternCrissCross = 16,
            xlPatternGray16 = 17,
            xlPatternGray8 = 18
        }
        public enum XlLineStyle
        {
            xlLineStyleNone = -4142,
            xlDouble = -4119,
            xlDot = -4118,
            xlDash = -4115,
            xlContinuous = 1,
            xlDashDot = 4,
            xlDashDotDot = 5,
            xlSlantDashDot = 13
        }
        /// <summary>
        /// Positions in a range's Borders collection; AssignBorder passes one as the argument of
        /// Borders.Item to fetch a single edge or diagonal at a time.
        /// </summary>
        public enum XlBordersIndex
        {
            xlDiagonalDown = 5,
            xlDiagonalUp = 6,
            xlEdgeLeft = 7,
            xlEdgeTop = 8,
            xlEdgeBottom = 9,
            xlEdgeRight = 10,
            xlInsideVertical = 11,
            xlInsideHorizontal = 12
        }
        /// <summary>
        /// Border colour choices for the outer edges in BorderStyle, where automatic colour is the
        /// default.
        /// </summary>
        public enum XlColorIndex
        {
            xlColorIndexNone = -4142,
            xlColorIndexAutomatic = -4105
        }
        public enum XlBorderWeight
        {
            xlMedium = -4138,
            xlHairline = 1,
            xlThin = 2,
            xlThick = 4
        }
        //Data validation
        public enum XlDVType
        {
            /// <summary>
            /// The chosen type is passed as the first argument of Validation.Add by both
            /// ValidateData overloads.
            /// </summary>
            xlValidateInputOnly = 0,
            xlValidateWholeNumber = 1,
            xlValidateDecimal = 2,
            xlValidateList = 3,
            xlValidateDate = 4,
            xlValidateTime = 5,
            xlValidateTextLength = 6,
            xlValidateCustom = 7
        }
        //Data validation
        public enum XlDVAlertStyle
        {
            /// <summary>
            /// The alert style decides how Excel reacts to an entry that breaks the rule: stop
            /// rejects it, while warning and information let the user keep it.
            /// </summary>
            xlValidAlertStop = 1,
            xlValidAlertWarning = 2,
            xlValidAlertInformation = 3
        }
        //Data validation
        public enum XlFormatConditionOperator
        {
            /// <summary>
            /// Passed as the third argument of Validation.Add; xlBetween and xlNotBetween need both
            /// Formula1 and Formula2 as bounds.
            /// </summary>
            xlBetween = 1,
            xlNotBetween = 2,
            xlEqual = 3,
            xlNotEqual = 4,
            xlGreater = 5,
            xlLess = 6,
            xlGreaterEqual = 7,
            xlLessEqual = 8
        }
        /// <summary>
        /// Int constants rather than an enum, so they can be stored and compared as ordinary ints
        /// without casts.
        /// </summary>
        public static class FieldType
        {
            public const int AttributeValue = 0;
            public const int FileProperties = 1;
            public const int CustomFileProperties = 2;
        }

        #region Variables

        /// <summary>
        /// Late-bound Excel Application object, set by StartExcel or ConnectToExcel and cleared
        /// only by QuitApplication; many methods refuse to run while it is null.
        /// </summary>
        private object moExcelApp = null;
        /// <summary>
        /// The workbook every book-level method acts on. ConnectToExcel, OpenWorkbook and
        /// AddNewWorkBook replace it, OpenWorkbook clears it before trying a new file, and
        /// QuitApplication clears it.
        /// </summary>
        private object moActiveBook = null;
        /// <summary>
        /// The worksheet that all range, cell, format and print calls target. It is reread from the
        /// workbook's ActiveSheet after each book change or sheet activation, while AddNewWorkSheet
        /// sets it to the object returned by Worksheets.Add.
        /// </summary>
        private object moActiveSheet = null;

        #endregion Variables

        #endregion Variables


        #region Functions
        /// <summary>
        /// A constructor to initialize Excel variables
        /// </summary>
        public WrenchExcelLink()
        {

        }
        /// <summary>
        /// To connect to a running instance of Excel
        /// </summary>
        /// <param name="viShowMode"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes ConnectToExcel(ShowMode viShowMode, ref string rsErr)
        {
            // Starting at Failure means any path that skips an explicit assignment, including an
            // exception, reports failure; the other methods follow the same pattern.
            ReturnCodes rv = ReturnCodes.Failure;
            try
            {
                // Attaches to an Excel instance already registered as running. If none is running,
                // this throws and the catch returns Failure with the COM message; the handle found
                // replaces any application this object held before.
                moExcelApp = Marshal.GetActiveObject("Excel.Application");

                // Only turns the window on; Invisible leaves whatever visibility the running
                // instance already has.
                if (viShowMode == ShowMode.Visible)
                    moExcelApp.GetType().InvokeMember("Visible", BindingFlags.SetProperty, null, moExcelApp, new object[] { true });

                // ActiveWorkbook is null when the running Excel has no open workbook. The
                // application handle is kept either way, so OpenWorkbook or AddNewWorkBook can
                // follow.
                moActiveBook = moExcelApp.GetType().InvokeMember("ActiveWorkbook", BindingFlags.GetProperty, null, moExcelApp, null);
                if (moActiveBook != null)
                {
                    // The sheet comes from Excel's own current selection, so later cell calls act
                    // on whatever sheet was in front.
                    moActiveSheet = moActiveBook.GetType().InvokeMember("ActiveSheet", BindingFlags.GetProperty, null, moActiveBook, null);
                    rv = ReturnCodes.Success;
                }
                else
                {
                    // Excel is reachable but has no workbook open; the caller can open or add one
                    // on the same handle without reconnecting.
                    rv = ReturnCodes.NoWorksheet;
                }
            }
            catch (Exception Ex)
            {
                rv = ReturnCodes.Failure;                
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To start a new instance of Excel
        /// </summary>
        /// <param name="viShowMode"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes StartExcel(ShowMode viShowMode, ref string rsErr)
        {
            // Both visibility branches below set Visible, so, unlike ConnectToExcel,
            // ShowMode.Invisible hides a window that was showing.
            ReturnCodes rv = ReturnCodes.Failure;
            try
            {
                // A handle from an earlier StartExcel or ConnectToExcel is reused, so calling this
                // after ConnectToExcel only changes visibility and does not start a second
                // instance.
                if (moExcelApp == null)
                {
                    // This creates the application registered under the Excel ProgID, which the
                    // class keeps until QuitApplication. Under Mono, which cannot activate a type by
                    // ProgID, it is the class carrying that ProgId.
                    moExcelApp = Microsoft.VisualBasic.Interaction.CreateObject("Excel.Application");
                }

                //Make the Excel window visible, if user wants so
                if (viShowMode == ShowMode.Visible)
                    moExcelApp.GetType().InvokeMember("Visible", BindingFlags.SetProperty, null, moExcelApp, new object[] { true });
                else
                    moExcelApp.GetType().InvokeMember("Visible", BindingFlags.SetProperty, null, moExcelApp, new object[] { false });
                      
                rv = ReturnCodes.Success;
            }
            catch (Exception Ex)
            {
                // The handle assigned above stays set even when setting Visible throws, so a later
                // StartExcel call reuses it.
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To open a workbook
        /// </summary>
        /// <param name="vsPath"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes OpenWorkbook(string vsPath, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object oWorkbooks = null;

            try
            {
                // Both references are dropped before anything else, so any failure below leaves no
                // stale workbook; range methods then fail their null guard instead of writing into
                // the previously open book.
                moActiveBook = null;
                moActiveSheet = null;

                if (moExcelApp != null)
                {
                    // The existence check runs in this process, so a path this process cannot see
                    // is reported as not found without asking Excel; a null or empty path also
                    // stops here, because File.Exists returns false for those.
                    if (File.Exists(vsPath))
                    {
                        oWorkbooks = moExcelApp.GetType().InvokeMember("Workbooks", BindingFlags.GetProperty, null, moExcelApp, null);

                        // Workbooks.Open receives only the file name, so its other optional
                        // arguments keep Excel's defaults; the returned workbook becomes the
                        // current one.
                        moActiveBook = oWorkbooks.GetType().InvokeMember("Open", BindingFlags.InvokeMethod, null, oWorkbooks, new object[] { vsPath });
                        if (moActiveBook != null)
                        {
                            // The current sheet is whichever sheet was active when the file was
                            // last saved, not necessarily the first; SetActiveSheet picks one
                            // explicitly.
                            moActiveSheet = moActiveBook.GetType().InvokeMember("ActiveSheet", BindingFlags.GetProperty, null, moActiveBook, null);
                            rv = ReturnCodes.Success;
                        }
                        else
                        {
                            rsErr = "Failed to open workbook.";
                        }
                    }
                    else
                    {
                        rsErr = "Specified source file does not exist!";
                    }
                }
                else
                {
                    rsErr = "Microsoft Excel is either not running or not connected.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To get the contents of a cell
        /// </summary>
        /// <param name="vsRange"></param>
        /// <param name="roValue"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes GetRangeValue(string vsRange, ref object roValue, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object[] objCellPara;
            object objRange = null;
            // Cleared first so a caller never sees a value left from an earlier call when this one
            // fails.
            roValue = null;

            try
            {
                // The same three-field guard recurs in every range method: application, workbook
                // and sheet must all be set, which is no longer the case after QuitApplication or
                // a failed OpenWorkbook.
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null)
                {
                    objCellPara = new object[2];
                    objCellPara[0] = vsRange;
                    // Range takes two arguments; with the second omitted, vsRange alone, such as
                    // "B2" or "A1:C3", names the whole area.
                    objCellPara[1] = Type.Missing;

                    objRange = moActiveSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);

                    // For a single cell Value comes back as a boxed scalar, or null when the cell
                    // is empty; for a multi-cell address Excel returns a two-dimensional array, so
                    // callers must not assume one type.
                    roValue = objRange.GetType().InvokeMember("Value", BindingFlags.GetProperty, null, objRange, null);

                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To set the contents of a particular cell
        /// </summary>
        /// <param name="vsRange"></param>
        /// <param name="voValue"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes SetRangeValue(string vsRange, object voValue, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object[] objCellPara;
            object objRange = null;

            try
            {
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null)
                {
                    objCellPara = new object[2];
                    objCellPara[0] = vsRange;
                    objCellPara[1] = Type.Missing;

                    // The address is resolved the same way as in GetRangeValue; the argument array
                    // is then rebuilt to hold the single value for the Value setter.
                    objRange = moActiveSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);

                    objCellPara = null;
                    objCellPara = new object[1];
                    objCellPara[0] = voValue;

                    // Assigning one value to a multi-cell address writes that value into every
                    // cell of the area.
                    objRange.GetType().InvokeMember("Value", BindingFlags.SetProperty, null, objRange, objCellPara);

                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To save a workbook in a particular path
        /// </summary>
        /// <param name="vsPath"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes SaveWorkbook(string vsPath, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;

            try
            {
                object oStr = null;

                if (moActiveBook != null)
                {
                    // An empty vsPath means save in place. A null path does not equal
                    // string.Empty, so it is handed to SaveAs.
                    if (vsPath == string.Empty)
                    {
                        oStr = moActiveBook.GetType().InvokeMember("Path", BindingFlags.GetProperty, null, moActiveBook, null);
                        // Path is the folder of a workbook saved at least once and is empty for
                        // one created by AddNewWorkBook and never saved; that case is rejected
                        // here with the message below.
                        if (oStr != null && oStr.ToString() != string.Empty)
                        {
                            moActiveBook.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, moActiveBook, null);
                            rv = ReturnCodes.Success;
                        }
                        else
                        {
                            rsErr = "The current worksheet is not saved yet. Please Save it once.";
                        }
                    }
                    else
                    {
                        // SaveAs receives only the file name, so Excel picks the file format; once
                        // it succeeds the workbook has a Path, which lets later empty-path saves
                        // and CloseWorkbook with SaveMode.Save go through.
                        moActiveBook.GetType().InvokeMember("SaveAs", BindingFlags.InvokeMethod, null, moActiveBook, new object[] { vsPath });
                        rv = ReturnCodes.Success;
                    }
                }
                else
                {
                    rsErr = "No active workbooks found";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// This function is used to close the workbook
        /// </summary>
        /// <param name="vSavemode"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes CloseWorkbook(SaveMode vSavemode, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;

            try
            {
                object[] Arg;
                object oStr = null;
                if (moActiveBook != null)
                {
                    // Abandon closes with SaveChanges false, discarding unsaved edits; it needs no
                    // earlier save.
                    if (vSavemode == SaveMode.Abandon)
                    {
                        Arg = new object[1];
                        Arg[0] = false;
                        moActiveBook.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, moActiveBook, Arg);
                        rv = ReturnCodes.Success;
                    }
                    else
                    {
                        // Saving on close is allowed only for a workbook that already has a folder
                        // on disk. A never-saved book gets the error below and stays open, so the
                        // caller must first call SaveWorkbook with a path or close with Abandon.
                        oStr = moActiveBook.GetType().InvokeMember("Path", BindingFlags.GetProperty, null, moActiveBook, null);
                        if (oStr != null && oStr.ToString() != string.Empty)
                        {
                        Arg = new object[1];
                        Arg[0] = true;
                        // Close with true writes pending changes to the workbook's existing file
                        // before closing it.
                        moActiveBook.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, moActiveBook, Arg);
                        rv = ReturnCodes.Success;
                        }
                        else
                        {
                            rsErr = "The current worksheet is not saved yet. Please Save it once.";
                        }

                    }
                }
                else
                {
                    rsErr = "No active workbooks found.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// This function is to format the cell properties
        /// </summary>
        /// <param name="vsRange"></param>
        /// <param name="oBS"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes AssignBorder(string vsRange, BorderStyle oBS, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object[] objCellPara;
            object objRange = null;
            object objFont = null;
            object objInterior = null;
            object objBorders = null;
            object objBorder = null;

            try
            {
                // This overload takes any address Range accepts, such as "A1:D1" for a header row,
                // and all formatting below applies to the whole area.
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null)
                {
                    objCellPara = new object[2];
                    objCellPara[0] = vsRange;
                    objCellPara[1] = Type.Missing;
                    objRange = moActiveSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);

                    // One single-element array is reused for every property set below; each step
                    // overwrites its only slot before the next InvokeMember call.
                    objCellPara=null;
                    objCellPara=new object[1];

                    // Font settings come first, then the interior, then the borders; each group is
                    // a separate sub-object fetched from the range.
                    objFont = objRange.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, objRange, null);
                    objCellPara[0] = oBS.FontColorIndex;
                    objFont.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objFont, objCellPara);
                    objCellPara[0] = oBS.FontBold;
                    objFont.GetType().InvokeMember("Bold", BindingFlags.SetProperty, null, objFont, objCellPara);

                    // The interior receives pattern and then colour index, both taken unchanged
                    // from BorderStyle.
                    objInterior = objRange.GetType().InvokeMember("Interior", BindingFlags.GetProperty, null, objRange, null);
                    objCellPara[0] = oBS.InteriorPattern;
                    objInterior.GetType().InvokeMember("Pattern", BindingFlags.SetProperty, null, objInterior, objCellPara);
                    objCellPara[0] = oBS.InteriorColourIndex;
                    objInterior.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objInterior, objCellPara);

                    // The Borders collection is fetched once. Each block below selects one border
                    // through Item and then sets its properties, so the array slot alternates
                    // between a border index and a property value.
                    objBorders = objRange.GetType().InvokeMember("Borders", BindingFlags.GetProperty, null, objRange, null);

                    // Diagonals get only a line style; with the default none, any diagonal lines
                    // already in the range are removed.
                    objCellPara[0] = XlBordersIndex.xlDiagonalDown;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdDiagonalDownLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    objCellPara[0] = XlBordersIndex.xlDiagonalUp;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdDiagonalUpLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    // For each outer edge LineStyle is written first, then Weight, then
                    // ColorIndex.
                    objCellPara[0] = XlBordersIndex.xlEdgeLeft;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeLeftLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeLeftWeight;
                    objBorder.GetType().InvokeMember("Weight", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeLeftColorIndex;
                    objBorder.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    objCellPara[0] = XlBordersIndex.xlEdgeTop;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeTopLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeTopWeight;
                    objBorder.GetType().InvokeMember("Weight", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeTopColorIndex;
                    objBorder.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objBorder, objCellPara);


                    objCellPara[0] = XlBordersIndex.xlEdgeBottom;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeBottomLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeBottomWeight;
                    objBorder.GetType().InvokeMember("Weight", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeBottomColorIndex;
                    objBorder.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    objCellPara[0] = XlBordersIndex.xlEdgeRight;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeRightLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeRightWeight;
                    objBorder.GetType().InvokeMember("Weight", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeRightColorIndex;
                    objBorder.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    // Only the line style is set for the inside vertical border, the lines between
                    // adjacent columns of the range.
                    objCellPara[0] = XlBordersIndex.xlInsideVertical;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdInsideVerticalLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    // Success means every property set above went through. An exception at any
                    // step leaves the formatting already applied in Excel, since nothing is rolled
                    // back.
                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To format the contents of cells based on thier row and column index
        /// </summary>
        /// <param name="viRowIndex"></param>
        /// <param name="viColumnIndex"></param>
        /// <param name="oBS"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes AssignBorder(int viRowIndex, int viColumnIndex, BorderStyle oBS, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object[] objCellPara;
            object objRange = null;
            object objFont = null;
            object objInterior = null;
            object objBorders = null;
            object objBorder = null;

            try
            {
                // This overload addresses one cell by 1-based row and column. Zero or negative
                // indexes fail the guard and return the generic not-running message without
                // calling Excel.
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null && viRowIndex > 0 && viColumnIndex > 0)
                {
                    objCellPara = new object[2];
                    objCellPara[0] = viRowIndex;
                    objCellPara[1] = viColumnIndex;
                    // Cells with two arguments yields a single-cell range. The formatting steps
                    // that follow repeat those of the address form, so a change to one overload
                    // usually needs the same change in the other.
                    objRange = moActiveSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);

                    objCellPara = null;
                    objCellPara = new object[1];

                    objFont = objRange.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, objRange, null);
                    objCellPara[0] = oBS.FontColorIndex;
                    objFont.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objFont, objCellPara);
                    objCellPara[0] = oBS.FontBold;
                    objFont.GetType().InvokeMember("Bold", BindingFlags.SetProperty, null, objFont, objCellPara);

                    objInterior = objRange.GetType().InvokeMember("Interior", BindingFlags.GetProperty, null, objRange, null);
                    objCellPara[0] = oBS.InteriorPattern;
                    objInterior.GetType().InvokeMember("Pattern", BindingFlags.SetProperty, null, objInterior, objCellPara);
                    objCellPara[0] = oBS.InteriorColourIndex;
                    objInterior.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objInterior, objCellPara);

                    objBorders = objRange.GetType().InvokeMember("Borders", BindingFlags.GetProperty, null, objRange, null);

                    objCellPara[0] = XlBordersIndex.xlDiagonalDown;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdDiagonalDownLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    objCellPara[0] = XlBordersIndex.xlDiagonalUp;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdDiagonalUpLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    objCellPara[0] = XlBordersIndex.xlEdgeLeft;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeLeftLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeLeftWeight;
                    objBorder.GetType().InvokeMember("Weight", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeLeftColorIndex;
                    objBorder.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    objCellPara[0] = XlBordersIndex.xlEdgeTop;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeTopLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeTopWeight;
                    objBorder.GetType().InvokeMember("Weight", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeTopColorIndex;
                    objBorder.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objBorder, objCellPara);


                    objCellPara[0] = XlBordersIndex.xlEdgeBottom;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeBottomLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeBottomWeight;
                    objBorder.GetType().InvokeMember("Weight", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeBottomColorIndex;
                    objBorder.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    objCellPara[0] = XlBordersIndex.xlEdgeRight;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeRightLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeRightWeight;
                    objBorder.GetType().InvokeMember("Weight", BindingFlags.SetProperty, null, objBorder, objCellPara);
                    objCellPara[0] = oBS.BrdEdgeRightColorIndex;
                    objBorder.GetType().InvokeMember("ColorIndex", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    objCellPara[0] = XlBordersIndex.xlInsideVertical;
                    objBorder = objBorders.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, objBorders, objCellPara);
                    objCellPara[0] = oBS.BrdInsideVerticalLineStyle;
                    objBorder.GetType().InvokeMember("LineStyle", BindingFlags.SetProperty, null, objBorder, objCellPara);

                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To set the active sheet to be used
        /// </summary>
        /// <param name="vsSheet"> name of the sheet to be activated</param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes SetActiveSheet(string vsSheet, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object[] arg = null;
            object objWorkSheets = null;

            try
            {
                // When no workbook is current this returns Failure without setting rsErr, so
                // callers cannot rely on the message being filled.
                if (moActiveBook != null)
                {
                    arg = new object[1];
                    arg[0] = vsSheet;

                    // Worksheets with a name argument returns that single sheet. An unknown name
                    // makes Excel throw and the catch reports the message, leaving the current
                    // sheet unchanged.
                    objWorkSheets = moActiveBook.GetType().InvokeMember("Worksheets", BindingFlags.GetProperty, null, moActiveBook, arg);
                    objWorkSheets.GetType().InvokeMember("Activate", BindingFlags.InvokeMethod, null, objWorkSheets, null);

                    // The field is reread from ActiveSheet after Activate, so it follows what
                    // Excel actually made active.
                    moActiveSheet = moActiveBook.GetType().InvokeMember("ActiveSheet", BindingFlags.GetProperty, null, moActiveBook, null);
                    rv = ReturnCodes.Success;
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To set the active sheet to be used
        /// </summary>
        /// <param name="viSheet"> index of the sheet to be activated</param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes SetActiveSheet(int viSheet, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object[] arg = null;
            object objWorkSheets = null;

            try
            {
                if (moActiveBook != null)
                {
                    // Excel sheet indexes are 1-based: zero and negative values are clamped to 1,
                    // so SetActiveSheet(0, ...) activates the first sheet, while an index above
                    // the sheet count throws and returns Failure.
                    if (!(viSheet > 0)) viSheet = 1;

                    arg = new object[1];
                    arg[0] = viSheet;

                    objWorkSheets = moActiveBook.GetType().InvokeMember("Worksheets", BindingFlags.GetProperty, null, moActiveBook, arg);
                    objWorkSheets.GetType().InvokeMember("Activate", BindingFlags.InvokeMethod, null, objWorkSheets, null);
                    moActiveSheet = moActiveBook.GetType().InvokeMember("ActiveSheet", BindingFlags.GetProperty, null, moActiveBook, null);
                    rv = ReturnCodes.Success;
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To add new work sheets
        /// </summary>
        /// <param name="viCount"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes AddNewWorkSheet(int viCount, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object objWorkSheets = null;
            object[] oArg = null;

            try
            {
                // Preconditions are raised as exceptions so the shared catch turns them into
                // Failure with the text in rsErr.
                if (moActiveBook == null) throw new Exception("No active workbook");
                if (viCount < 1) throw new Exception("No of Sheets to be added should be greater than zero");

                objWorkSheets = moActiveBook.GetType().InvokeMember("Worksheets", BindingFlags.GetProperty, null, moActiveBook, null);

                // Worksheets.Add takes Before, After, Count and Type. Only Count is given, so
                // viCount 3 adds three sheets at Excel's default position.
                oArg = new object[4];
                oArg[0] = Type.Missing;
                oArg[1] = Type.Missing;
                oArg[2] = viCount;
                oArg[3] = Type.Missing;

                // The object Add returns becomes the current sheet directly, without rereading
                // ActiveSheet as the other book-changing methods do.
                moActiveSheet = objWorkSheets.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objWorkSheets, oArg);

                rv = ReturnCodes.Success;
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To add a new workbook into the current excel application
        /// </summary>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes AddNewWorkBook(ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object objWorkbooks;

            try
            {
                // Only the application is required. Any workbook held before is replaced by the
                // new one without being closed, so it stays open in Excel.
                if (moExcelApp == null) throw new Exception("No active workbook");

                objWorkbooks = moExcelApp.GetType().InvokeMember("WorkBooks", BindingFlags.GetProperty, null, moExcelApp, null);
                moActiveBook = objWorkbooks.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objWorkbooks, null);

                // A new blank workbook's ActiveSheet becomes the current sheet; a null result is
                // turned into an exception so that rsErr carries a message.
                if (moActiveBook != null)
                {
                    moActiveSheet = moActiveBook.GetType().InvokeMember("ActiveSheet", BindingFlags.GetProperty, null, moActiveBook, null);
                    rv = ReturnCodes.Success;
                }
                else
                {
                    throw new Exception("Failed to open workbook.");
                }
                
                rv = ReturnCodes.Success;
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To get the property values
        /// </summary>
        /// <param name="vsProperty"></param>
        /// <param name="roValue"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes GetPropertyValue(string vsProperty, ref object roValue, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object objWorkbookProp = null;
            object objParent = null;
            roValue = null;

            try
            {
                if (moExcelApp != null && moActiveBook != null)
                {
                    // The property is read from the Parent of the custom document property
                    // collection, not from the collection itself, and is looked up by the name in
                    // vsProperty; that name must be one the parent object exposes.
                    objWorkbookProp = moActiveBook.GetType().InvokeMember("CustomDocumentProperties", BindingFlags.GetProperty, null, moActiveBook, null);
                    objParent = objWorkbookProp.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, objWorkbookProp, null);
                    roValue = objParent.GetType().InvokeMember(vsProperty, BindingFlags.GetProperty, null, objParent, null);
                    // When the value is itself an Excel object rather than a plain value, its Name
                    // is returned instead, so an object-valued property reaches the caller as a
                    // string. A null property value makes the GetType call throw, which the catch
                    // reports as Failure.
                    if (roValue.GetType() == Type.GetType("System.__ComObject"))
                    {
                        roValue = roValue.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, roValue, null);
                    }
                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To set the property values
        /// </summary>
        /// <param name="vsProperty"></param>
        /// <param name="voValue"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes SetPropertyValue(string vsProperty, object voValue, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object objWorkbookProp = null;
            object objParent = null;
            object[] Arg = null;

            try
            {
                if (moExcelApp != null && moActiveBook != null)
                {
                    objWorkbookProp = moActiveBook.GetType().InvokeMember("CustomDocumentProperties", BindingFlags.GetProperty, null, moActiveBook, null);
                    objParent = objWorkbookProp.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, objWorkbookProp, null);

                    Arg = null;
                    Arg = new object[1];
                    Arg[0] = voValue;
                    // The property named vsProperty is set on the same parent object that
                    // GetPropertyValue reads, with voValue as its single argument; an unknown or
                    // read-only name makes Excel throw, and the call returns Failure.
                    objParent.GetType().InvokeMember(vsProperty, BindingFlags.SetProperty, null, objParent, Arg);

                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }                
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To get the property values of a sheet
        /// </summary>
        /// <param name="vsProperty"></param>
        /// <param name="roValue"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes GetSheetPropertyValue(string vsProperty, ref object roValue, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            roValue = null;

            try
            {
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null)
                {
                    // Reads any property of the current sheet by name; for example, "Name" returns
                    // the sheet's tab text.
                    roValue = moActiveSheet.GetType().InvokeMember(vsProperty, BindingFlags.GetProperty, null, moActiveSheet, null);
                    // Object-valued results are reduced to their Name as in GetPropertyValue, and
                    // a null result throws in the same way.
                    if (roValue.GetType() == Type.GetType("System.__ComObject"))
                    {                        
                    roValue = roValue.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, roValue, null);
                    }
                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To set the property values of a sheet
        /// </summary>
        /// <param name="vsProperty"></param>
        /// <param name="voValue"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes SetSheetPropertyValue(string vsProperty, object voValue, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object[] Arg = null;

            try
            {
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null)
                {
                    Arg = null;
                    Arg = new object[1];
                    Arg[0] = voValue;
                    // Writes a sheet property by name. Setting "Name" renames the tab, and Excel's
                    // own rules for a property, such as refusing a name already in use, surface as
                    // exceptions.
                    moActiveSheet.GetType().InvokeMember(vsProperty, BindingFlags.SetProperty, null, moActiveSheet, Arg);

                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To get the no of columns in the range specified
        /// </summary>
        /// <param name="vsCellFrom"></param>
        /// <param name="vsCellTo"></param>
        /// <param name="roCount"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes GetColumnCount(string vsCellFrom, string vsCellTo, ref object roCount, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object objRange = null;
            object objColumns = null;
            object[] objCellPara = null;
            
            try
            {
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null)
                {
                    objCellPara = new object[2];
                    objCellPara[0] = vsCellFrom;
                    // Both corners are passed to Range, so "B2" and "D5" span B2:D5; either corner
                    // order gives the same rectangle.
                    objCellPara[1] = vsCellTo;

                    objRange = moActiveSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);

                    objColumns = objRange.GetType().InvokeMember("Columns", BindingFlags.GetProperty, null, objRange, null);

                    // Columns.Count counts whole columns in the rectangle, so B2 to D5 gives 3.
                    // The count arrives boxed from COM, and roCount keeps its previous value when
                    // the guard fails, because it is not reset at the start.
                    roCount = objColumns.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, objColumns, null);

                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To set the contents of a range of cells
        /// </summary>
        /// <param name="vsCellFrom"></param>
        /// <param name="vsCellTo"></param>
        /// <param name="voValue"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes SetRangeValue(string vsCellFrom, string vsCellTo, object voValue, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object objRange = null;
            object[] objCellPara = null;

            try
            {
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null)
                {
                    objCellPara = new object[2];
                    objCellPara[0] = vsCellFrom;
                    // The two corner cells define the target block, as in GetColumnCount.
                    objCellPara[1] = vsCellTo;

                    objRange = moActiveSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);

                    objCellPara = null;
                    objCellPara = new object[1];
                    objCellPara[0] = voValue;

                    // A scalar voValue fills every cell of the block, so corners "A1" and "C1"
                    // with 0 write 0 into A1, B1 and C1; a two-dimensional array of the block's
                    // size writes one element per cell.
                    objRange.GetType().InvokeMember("Value", BindingFlags.SetProperty, null, objRange, objCellPara);

                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To close the Excel application
        /// </summary>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes QuitApplication(ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;

            try
            {
                if (moExcelApp != null)
                {
                    // Quit is called while the application reference is still valid. The fields
                    // are cleared only after it returns, so a failing Quit leaves them set and the
                    // error in rsErr.
                    moExcelApp.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, moExcelApp, null);
                    rv = ReturnCodes.Success;
                    // All three references are dropped before the collection below, because a
                    // wrapper still referenced from a field cannot be collected.
                    moExcelApp = null;
                    moActiveBook = null;
                    moActiveSheet = null;
                    // Forcing a collection and waiting for finalizers releases the runtime
                    // callable wrappers that are no longer referenced, which lets the Excel
                    // process end instead of lingering while they stay alive.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                else
                {
                    rsErr = "No active workbooks found.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }
        /// <summary>
        /// To set the contents of a cell given the row and column indices
        /// </summary>
        /// <param name="viRowIndex"></param>
        /// <param name="viColumnIndex"></param>
        /// <param name="voValue"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes SetCellValue(int viRowIndex, int viColumnIndex, object voValue, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;

            try
            {
                // Row and column are 1-based, so (2, 3) addresses C2. Zero or negative indexes
                // fail the guard with the generic not-running message.
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null && viRowIndex > 0 && viColumnIndex > 0)
                {
                    // Cells is set as an indexed property: the first two array elements are the
                    // row and column indexes and the last is the value written, so no range object
                    // is fetched first.
                    moActiveSheet.GetType().InvokeMember("Cells", BindingFlags.SetProperty, null, moActiveSheet, new object[] { viRowIndex, viColumnIndex, voValue });
                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To Auto fit range of cells
        /// </summary>
        /// <param name="vsCellFrom"></param>
        /// <param name="vsCellTo"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes AutoFit(string vsCellFrom, string vsCellTo, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object objRange = null;
            object objColumns = null;
            object objEntireColumn = null;
            object[] objCellPara = null;

            try
            {

                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null)
                {
                    objCellPara = new object[2];
                    objCellPara[0] = vsCellFrom;
                    objCellPara[1] = vsCellTo;

                    objRange = moActiveSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);

                    objColumns = objRange.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null, objRange, null);

                    // EntireColumn widens the cells to the full columns they touch, so corners
                    // "A1" and "C10" autofit all of columns A to C, measured on every cell in
                    // those columns and not only rows 1 to 10.
                    objEntireColumn = objColumns.GetType().InvokeMember("EntireColumn", BindingFlags.GetProperty, null, objColumns, null);

                    objEntireColumn.GetType().InvokeMember("AutoFit", BindingFlags.InvokeMethod, null, objEntireColumn, null);

                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// Applies a number format and an optional validation rule to the rectangle between two
        /// corner cells given by 1-based row and column; all four indexes must be positive.
        /// </summary>
        public ReturnCodes ValidateData(int viRowIndex1, int viColumnIndex1, int viRowIndex2, int viColumnIndex2, Validation oDataValidate, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object[] objCellPara;
            object objCell1 = null;
            object objCell2 = null;
            object objRange = null;
            object objValidation = null;

            try
            {
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null && viRowIndex1 > 0 && viColumnIndex1 > 0 && viRowIndex2 > 0 && viColumnIndex2 > 0)
                {
                    objCellPara = new object[2];
                    objCellPara[0] = viRowIndex1;
                    objCellPara[1] = viColumnIndex1;
                    objCell1 = moActiveSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);

                    objCellPara = new object[2];
                    objCellPara[0] = viRowIndex2;
                    objCellPara[1] = viColumnIndex2;
                    objCell2 = moActiveSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);

                    objCellPara = new object[2];
                    objCellPara[0] = objCell1;
                    objCellPara[1] = objCell2;
                    // Range with two cell objects builds the rectangle they bound, so corners (5,
                    // 2) and (1, 4) give B1:D5, just as (1, 2) and (5, 4) do.
                    objRange = moActiveSheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);
                    
                    objCellPara = null;
                    objCellPara = new object[1];
                    objCellPara[0] = oDataValidate.NumberFormat;
                    // NumberFormat is written before and apart from validation, so it changes even
                    // when Formula1 is empty and the rest is skipped.
                    objRange.GetType().InvokeMember("NumberFormat", BindingFlags.SetProperty, null, objRange, objCellPara);

                    // Only the exact empty string skips validation; any other Formula1 value goes
                    // to Validation.Add.
                    if (oDataValidate.Formula1 != "")
                    {
                        objValidation = objRange.GetType().InvokeMember("Validation", BindingFlags.GetProperty, null, objRange, null);

                        objCellPara = null;
                        objCellPara = new object[5];
                        objCellPara[0] = oDataValidate.DataValidateType;
                        objCellPara[1] = oDataValidate.DataValidateAlertStyle;
                        objCellPara[2] = oDataValidate.FormatConditionOperator;
                        objCellPara[3] = oDataValidate.Formula1;
                        objCellPara[4] = oDataValidate.Formula2;
                        // Add receives type, alert style, operator, Formula1 and Formula2 in that
                        // positional order; the settings that follow act on the rule this call
                        // creates.
                        objValidation.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.IgnoreBlank;
                        // Each setting gets a fresh one-element array. The values come unchanged
                        // from the Validation instance, whose defaults ignore blanks, show a
                        // drop-down and show error alerts.
                        objValidation.GetType().InvokeMember("IgnoreBlank", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.InCellDropdown;
                        objValidation.GetType().InvokeMember("InCellDropdown", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.InputTitle;
                        objValidation.GetType().InvokeMember("InputTitle", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.InputMessage;
                        objValidation.GetType().InvokeMember("InputMessage", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.ErrorTitle;
                        objValidation.GetType().InvokeMember("ErrorTitle", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.ErrorMessage;
                        objValidation.GetType().InvokeMember("ErrorMessage", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.ShowError;
                        objValidation.GetType().InvokeMember("ShowError", BindingFlags.SetProperty, null, objValidation, objCellPara);
                    }

                    // Success here also covers the path where Formula1 was empty and only the
                    // number format was set.
                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// Single-cell form of the method above: the same number format and validation steps,
        /// applied to the cell at the 1-based row and column.
        /// </summary>
        public ReturnCodes ValidateData(int viRowIndex, int viColumnIndex, Validation oDataValidate, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object[] objCellPara;
            object objCell = null;
            object objValidation = null;

            try
            {
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null && viRowIndex > 0 && viColumnIndex > 0)
                {
                    objCellPara = new object[2];
                    objCellPara[0] = viRowIndex;
                    objCellPara[1] = viColumnIndex;
                    objCell = moActiveSheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null, moActiveSheet, objCellPara);

                    objCellPara = null;
                    objCellPara = new object[1];
                    objCellPara[0] = oDataValidate.NumberFormat;
                    objCell.GetType().InvokeMember("NumberFormat", BindingFlags.SetProperty, null, objCell, objCellPara);

                    // As in the range form, an empty Formula1 limits the call to the number
                    // format; the steps that follow match that overload and should be kept in line
                    // with it.
                    if (oDataValidate.Formula1 != "")
                    {
                        objValidation = objCell.GetType().InvokeMember("Validation", BindingFlags.GetProperty, null, objCell, null);

                        objCellPara = null;
                        objCellPara = new object[5];
                        objCellPara[0] = oDataValidate.DataValidateType;
                        objCellPara[1] = oDataValidate.DataValidateAlertStyle;
                        objCellPara[2] = oDataValidate.FormatConditionOperator;
                        objCellPara[3] = oDataValidate.Formula1;
                        objCellPara[4] = oDataValidate.Formula2;
                        objValidation.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.IgnoreBlank;
                        objValidation.GetType().InvokeMember("IgnoreBlank", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.InCellDropdown;
                        objValidation.GetType().InvokeMember("InCellDropdown", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.InputTitle;
                        objValidation.GetType().InvokeMember("InputTitle", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.InputMessage;
                        objValidation.GetType().InvokeMember("InputMessage", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.ErrorTitle;
                        objValidation.GetType().InvokeMember("ErrorTitle", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.ErrorMessage;
                        objValidation.GetType().InvokeMember("ErrorMessage", BindingFlags.SetProperty, null, objValidation, objCellPara);

                        objCellPara = null;
                        objCellPara = new object[1];
                        objCellPara[0] = oDataValidate.ShowError;
                        objValidation.GetType().InvokeMember("ShowError", BindingFlags.SetProperty, null, objValidation, objCellPara);
                    }

                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// To print the contents of the workbook
        /// </summary>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes Print(ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object[] objPrintoutPara = null;

            try
            {
                if (moExcelApp != null && moActiveBook != null && moActiveSheet != null)
                {
                    // All eight arguments are Type.Missing, so every PrintOut option keeps Excel's
                    // default, including the default printer.
                    objPrintoutPara = new object[8];
                    objPrintoutPara[0] = System.Type.Missing;
                    objPrintoutPara[1] = System.Type.Missing;
                    objPrintoutPara[2] = System.Type.Missing;
                    objPrintoutPara[3] = System.Type.Missing;
                    objPrintoutPara[4] = System.Type.Missing;
                    objPrintoutPara[5] = System.Type.Missing;
                    objPrintoutPara[6] = System.Type.Missing;
                    objPrintoutPara[7] = System.Type.Missing;
                    // PrintOut is called on the current sheet rather than the workbook, so only
                    // that sheet is printed.
                    moActiveSheet.GetType().InvokeMember("PrintOut", BindingFlags.InvokeMethod, null, moActiveSheet, objPrintoutPara);
                    rv = ReturnCodes.Success;
                }
                else
                {
                    rsErr = "Either the MS Excel application is not running or there are no active worksheets.";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }
            
            return rv;
        }

        /// <summary>
        /// This is to get the file path for the workbook
        /// </summary>
        /// <param name="rsPath"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public ReturnCodes GetPath(ref string rsPath, ref string rsErr)
        {
            ReturnCodes rv = ReturnCodes.Failure;
            object oStr;
            try
            {
                oStr = null;
                if (moActiveBook != null)
                {
                    // FullName is the folder and file name together, unlike the Path property that
                    // SaveWorkbook and CloseWorkbook test.
                    oStr = moActiveBook.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, moActiveBook, null);
                    if (oStr != null && oStr.ToString() != string.Empty)
                    {
                        // rsPath is written only on success; on any failure it keeps whatever the
                        // caller passed in.
                        rsPath = oStr.ToString();
                        rv = ReturnCodes.Success;
                    }
                    else
                    {
                        rsErr = "The current worksheet is not saved yet. Please Save it once.";
                    }
                }
                else
                {
                    rsErr = "No active workbooks found";
                }
            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
            }

            return rv;
        }
        #endregion Functions
    }
}
