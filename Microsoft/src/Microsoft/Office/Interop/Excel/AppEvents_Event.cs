namespace Microsoft.Office.Interop.Excel
{

    // Summary:
    //     Declares an event handler for the Microsoft.Office.Interop.Excel.AppEvents_Event_WorkbookOpen
    //     event.
    //
    // Parameters:
    //   Wb:
    //     The first member of the Microsoft.Office.Interop.Excel.AppEvents_Event_WorkbookOpen
    //     event.
    [System.Runtime.InteropServices.TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookOpenEventHandler")]
    public delegate void AppEvents_WorkbookOpenEventHandler([System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Workbook Wb);
}
