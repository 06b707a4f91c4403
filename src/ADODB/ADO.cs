/*
 * Declares the part of ADO's COM interfaces and enums needed to open a connection, open a
 * recordset, read field values, step with MoveNext until EOF, and close both. Each versioned
 * interface inherits the previous one and redeclares its members with new, keeping the same
 * DispId, so a member is reachable at whatever interface level a reference is typed.
 * TypeIdentifier marks the types for type equivalence, by GUID, with ADO's own definitions. All
 * members are runtime-implemented COM calls, so none has a managed body.
 */
#pragma warning disable 1591

namespace ADODB
{
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// DispId 0 together with DefaultMember makes ConnectionString the default property of the
	/// connection, which matches the COM default value member.
	/// </summary>
	[ComImport]
	[DefaultMember("ConnectionString")]
	[Guid("00000515-0000-0010-8000-00AA006D2EA4")]
	[TypeIdentifier]
	public interface Connection15 : _ADO
	{
		[DispId(0)]
		string ConnectionString { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
	}

	[Guid("0000051B-0000-0010-8000-00AA006D2EA4"), TypeIdentifier("ef53050b-882e-4776-b643-eda472e8e3f2", "ADODB.CursorTypeEnum")]
	public enum CursorTypeEnum
	{
		/// <summary>
		/// -1 is the cursor type _Recordset.Open passes when the caller omits one.
		/// </summary>
		adOpenUnspecified = -1,
		adOpenForwardOnly = 0,
		adOpenKeyset = 1,
		adOpenDynamic = 2,
		adOpenStatic = 3
	}

	[ComImport]
	[DefaultMember("Description")]
	[Guid("00000500-0000-0010-8000-00AA006D2EA4")]
	[TypeIdentifier]
	public interface Error
	{
		[DispId(0)]
		string Description { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
	}

	/// <summary>
	/// Redeclares Field20.Value with the type dynamic instead of object, so reads of field values
	/// bind late on the caller's side.
	/// </summary>
	[ComImport]
	[Guid("00000569-0000-0010-8000-00AA006D2EA4")]
	[DefaultMember("Value")]
	[TypeIdentifier]
	public interface Field : Field20
	{
		[DispId(0)]
		dynamic Value { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
	}

	[ComImport]
	[Guid("0000054C-0000-0010-8000-00AA006D2EA4")]
	[DefaultMember("Value")]
	[TypeIdentifier]
	public interface Field20 : _ADO
	{
		[DispId(0)]
		object Value { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
	}

	[ComImport]
	[Guid("00000564-0000-0010-8000-00AA006D2EA4")]
	[TypeIdentifier]
	public interface Fields : Fields20
	{
		/// <summary>
		/// Index travels as a VARIANT, so both a column ordinal and a column name fit this
		/// signature. The field comes back as an interface pointer wrapped as Field.
		/// </summary>
		[DispId(0)]
		Field this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	[Guid("0000051D-0000-0010-8000-00AA006D2EA4"), TypeIdentifier("ef53050b-882e-4776-b643-eda472e8e3f2", "ADODB.LockTypeEnum")]
	public enum LockTypeEnum
	{
		/// <summary>
		/// -1 is the default lock type for _Recordset.Open. No member has the value 0.
		/// </summary>
		adLockUnspecified = -1,
		adLockReadOnly = 1,
		adLockPessimistic = 2,
		adLockOptimistic = 3,
		adLockBatchOptimistic = 4
	}

	[ComImport]
	[DefaultMember("Fields")]
	[Guid("0000050E-0000-0010-8000-00AA006D2EA4")]
	[TypeIdentifier]
	public interface Recordset15 : _ADO
	{
		/// <summary>
		/// The Fields reference comes from the custom marshaler whose type name is given as a
		/// string in MarshalType. That type is looked up at run time rather than checked when this
		/// file compiles.
		/// </summary>
		[DispId(0)]
		Fields Fields { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "ADODB.FieldsToInternalFieldsMarshaler")] get; }
	}

	[ComImport]
	[Guid("0000054F-0000-0010-8000-00AA006D2EA4"), DefaultMember("Fields"), TypeIdentifier]
	public interface Recordset20 : Recordset15
	{
		/// <summary>
		/// Redeclared with the same DispId and marshaler, so a Recordset20 reference reaches the
		/// same COM member as a Recordset15 reference.
		/// </summary>
		[DispId(0)]
		new Fields Fields { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "ADODB.FieldsToInternalFieldsMarshaler")] get; }
	}

	[ComImport]
	[Guid("00000555-0000-0010-8000-00AA006D2EA4"), DefaultMember("Fields"), TypeIdentifier]
	public interface Recordset21 : Recordset20
	{
		[DispId(0)]
		new Fields Fields { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "ADODB.FieldsToInternalFieldsMarshaler")] get; }
	}

	/// <summary>
	/// _Connection has the same GUID as the Connection co-class interface below, so both names
	/// denote one COM interface.
	/// </summary>
	[ComImport]
	[Guid("00000550-0000-0010-8000-00AA006D2EA4"), DefaultMember("ConnectionString"), TypeIdentifier]
	public interface _Connection : Connection15
	{
		[DispId(0)]
		new string ConnectionString { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Close();
		/// <summary>
		/// When arguments are omitted, they are sent as empty strings, and Options is sent as -1.
		/// </summary>
		[DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Open([In, MarshalAs(UnmanagedType.BStr), Optional, DefaultParameterValue("")] string ConnectionString, [In, MarshalAs(UnmanagedType.BStr), Optional, DefaultParameterValue("")] string UserID, [In, MarshalAs(UnmanagedType.BStr), Optional, DefaultParameterValue("")] string Password, [In, Optional, DefaultParameterValue(-1)] int Options);
	}

	[ComImport]
	[DefaultMember("Fields")]
	[Guid("00000556-0000-0010-8000-00AA006D2EA4")]
	[TypeIdentifier]
	public interface _Recordset : Recordset21
	{
		/// <summary>
		/// EOF, DispId 1006, is what a read loop checks around each MoveNext step. ADO sets it once
		/// the cursor moves past the last row.
		/// </summary>
		[DispId(1006)]
		bool EOF { [DispId(1006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
		[DispId(0)]
		new Fields Fields { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "ADODB.FieldsToInternalFieldsMarshaler")] get; }
		[DispId(1014), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Close();
		[DispId(1018), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void MoveNext();
		/// <summary>
		/// Source and ActiveConnection are optional VARIANTs, so a SQL string and a Connection
		/// object both fit. CursorType, LockType and Options default to -1.
		/// </summary>
		[DispId(1022), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Open([In, Optional, MarshalAs(UnmanagedType.Struct)] object Source, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ActiveConnection, [In] CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified, [In] LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, [In] int Options = -1);
	}

	/// <summary>
	/// _ADO declares no members here. It serves only as the shared base of Connection15, Field20
	/// and Recordset15.
	/// </summary>
	[ComImport]
	[Guid("00000534-0000-0010-8000-00AA006D2EA4")]
	[TypeIdentifier]
	public interface _ADO
	{
	}

	[ComImport]
	[Guid("0000054D-0000-0010-8000-00AA006D2EA4")]
	[TypeIdentifier]
	public interface Fields20
	{
	}

	/// <summary>
	/// The co-class interfaces: new Connection() and new Recordset() create the ADO objects
	/// through their CoClass.
	/// </summary>
	[ComImport]
	[Guid("00000550-0000-0010-8000-00AA006D2EA4")]
	[CoClass(typeof(ConnectionClass))]
	public interface Connection : _Connection
	{
	}

	/// <summary>
	/// ConnectionClass has no managed members. Its GUID is the COM class ID instantiated when new
	/// Connection() runs, and all calls go through the interfaces.
	/// </summary>
	[ComImport]
	[Guid("00000514-0000-0010-8000-00AA006D2EA4")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ConnectionClass
	{
	}

	[ComImport]
	[Guid("00000556-0000-0010-8000-00AA006D2EA4")]
	[CoClass(typeof(RecordsetClass))]
	public interface Recordset : _Recordset
	{
	}

	/// <summary>
	/// RecordsetClass plays the same role for new Recordset(), with its own class ID.
	/// </summary>
	[ComImport]
	[Guid("00000535-0000-0010-8000-00AA006D2EA4")]
	[ClassInterface(ClassInterfaceType.None)]
	public class RecordsetClass
	{
	}
}
