namespace Microsoft.Office.Interop.Excel
{
    //
    // Summary:
    //     Information about the source data for a PivotCache object.
    [System.Runtime.InteropServices.TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlPivotTableSourceType")]
    public enum XlPivotTableSourceType
    {
        //
        // Summary:
        //     Scenario.
        xlScenario = 4,
        //
        // Summary:
        //     Consolidation.
        xlConsolidation = 3,
        //
        // Summary:
        //     Excel database.
        xlDatabase = 1,
        //
        // Summary:
        //     External database.
        xlExternal = 2,
        //
        // Summary:
        //     PivotTable.
        xlPivotTable = -4148
    }

    // Summary:
    //     Represents a cache of data for a PivotTable report. Each PivotTable object requires
    //     a separate PivotCache object.
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("0002441C-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface PivotCache
    {
        // Summary:
        //     Returns the object’s connection.
        //
        // Returns:
        //     The object’s connection.
        [System.Runtime.InteropServices.DispId(1432)]
        object Connection { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = System.Runtime.CompilerServices.MethodCodeType.Runtime)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.DispId(1432)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = System.Runtime.CompilerServices.MethodCodeType.Runtime)] [System.Runtime.InteropServices.DispId(1432)] [param: System.Runtime.InteropServices.In] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] set; }

        // Summary:
        //     Creates a new PivotTable report from the PivotCache object, and adds it to the
        //     PivotTables collection.
        //
        // Parameters:
        //   TableDestination:
        //     Required Object — A string value that indicates the object name for the upper-left
        //     cell of the created PivotTable report.
        //
        //   TableName:
        //     Optional Object — The name of the new PivotTable report.
        //
        //   ReadData:
        //     Exists for compatibility with Microsoft Excel version 9.0. This argument is ignored.
        //
        //   DefaultVersion:
        //     Optional Object — A Variant that specifies the PivotTable version to use for
        //     the new PivotTable report. The default value is the version of the calling application.
        //     Can be one of the following XlPivotTableVersionList values: xlPivotTableVersion10,
        //     xlPivotTableVersion11, xlPivotTableVersion12, xlPivotTableVersion14, xlPivotTableVersion15.
        //
        // Returns:
        //     Returns an object that represents the new PivotTable report.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispId(1836)]
        PivotTable CreatePivotTable([System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object TableDestination, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object TableName, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ReadData, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object DefaultVersion);
    }

    // Summary:
    //     A collection of PivotCache objects.
    [System.Runtime.InteropServices.ComImport]
    [System.Reflection.DefaultMember("_Default")]
    [System.Runtime.InteropServices.Guid("0002441D-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface PivotCaches : System.Collections.IEnumerable
    {
        // Summary:
        //     Returns an enumerator that enumerates collection items.
        //
        // Returns:
        //     IEnumerator
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [System.Runtime.InteropServices.DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        // Summary:
        //     Creates a new pivot cache in the workbook.
        //
        // Parameters:
        //   SourceType:
        //     Required Integer. The source of the data for the new pivot cache. Must be one
        //     of the XlPivotTableSourceType constants.
        //
        //   SourceData:
        //     Optional Variant. The data source of the new pivot cache.
        //
        //   Version:
        //     The version to use for the new pivot cache. Can be
        //     one of the following XlPivotTableVersionList values: xlPivotTableVersion10,
        //     xlPivotTableVersion11, xlPivotTableVersion12, or xlPivotTableVersion14.
        //
        // Returns:
        //     Returns an Microsoft.Office.Interop.Excel.PivotCache object that represents the
        //     new pivot cache.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispId(1896)]
        PivotCache Create([System.Runtime.InteropServices.In] XlPivotTableSourceType SourceType, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object SourceData, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Version);
    }
}
