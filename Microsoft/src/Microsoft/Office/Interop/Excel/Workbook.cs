namespace Microsoft.Office.Interop.Excel
{
    // Summary:
    //     Represents a Microsoft Excel workbook.
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("000208DA-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface Workbook
    {
    }
}
