using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Excel
{
    // Summary:
    //     Represents a connection to an OLE DB, ODBC, or text data source.
    [System.Runtime.InteropServices.ComImport]
    [System.Reflection.DefaultMember("_Default")]
    [System.Runtime.InteropServices.Guid("00024485-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface WorkbookConnection
    {
        // Summary:
        //     Name of the object.
        //
        // Returns:
        //     String
        [System.Runtime.InteropServices.DispId(0)]
        string _Default { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispId(0)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [System.Runtime.InteropServices.DispId(0)] [param: System.Runtime.InteropServices.In] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        // Summary:
        //     Deletes the object.
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispId(117)]
        void Delete();
    }

    //
    // Summary:
    //     Specifies the type of WorkbookConnection object.
    [System.Runtime.InteropServices.TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlCmdType")]
    public enum XlCmdType
    {
        //
        // Summary:
        //     Connection string for an OLAP Services cube. The Microsoft.Office.Interop.Excel.XlCmdType
        //     object must be specified.
        xlCmdCube = 1,
        //
        // Summary:
        //     Specifies an SQL command defined as a connection string used by a query. The Microsoft.Office.Interop.Excel.XlCmdType
        //     object must be specified.
        xlCmdSql = 2,
        //
        // Summary:
        //     Specifies the option to access and edit the OLE DB data source using a command
        //     text value. The Microsoft.Office.Interop.Excel.XlCmdType object must be specified.
        xlCmdTable = 3,
        //
        // Summary:
        //     Workbook connections created by users. If the Microsoft.Office.Interop.Excel.WorkbookConnection.Type
        //     property is xlCmdDefault, Microsoft.Office.Interop.Excel.WorkbookConnection.CommandType
        //     may be used to specify the command type.
        xlCmdDefault = 4,
        //
        // Summary:
        //     The connection is a Windows SharePoint Services list.
        xlCmdList = 5,
        //
        // Summary:
        //     The connection string includes tables that are to be included in the workbook
        //     data model.
        xlCmdTableCollection = 6,
        //
        // Summary:
        //     The execution engine for the connection is Excel itself; it is typically used
        //     to create a table filled with data without having to expose any details about
        //     the structure of the source workbook in the connection string.
        xlCmdExcel = 7,
        //
        // Summary:
        //     Indicates that the connection is backed by the Data Analysis Expressions (DAX)
        //     query and calculation language for PowerPivot.
        xlCmdDAX = 8
    }
}
