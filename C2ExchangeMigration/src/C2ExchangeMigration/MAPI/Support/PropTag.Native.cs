namespace C2ExchangeMigration.MAPI.Support
{
	public partial class PropTag
	{
		/// <summary>
		/// A plain property tag (no named-property descriptor).
		/// </summary>
		public unsafe PropTag(int nPropTag)
		{
			m_pTag = (CPropTag*)Module1.@new((uint)sizeof(CPropTag));
			*m_pTag = default(CPropTag);
			m_pTag->m_nPropTag = nPropTag;
		}

		public PropTag(TagEnumStandardPropID propertyID)
			: this((int)propertyID)
		{
		}

		~PropTag()
		{
			Dispose(false);
		}

		/// <summary>
		/// Frees the native tag; a second call does nothing.
		/// </summary>
		public unsafe void Release()
		{
			if (m_pTag != null)
			{
				Module1.delete(m_pTag);
				m_pTag = null;
			}
		}

		internal unsafe CPropTag* NativeTag
		{
			get { return m_pTag; }
		}
	}
}
