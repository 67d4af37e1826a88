namespace lorriMex
{
	using System;
	using UnityEngine;

	public class EnumListLabelAttribute : PropertyAttribute
	{
		/// <summary>
		/// Any Type is stored as given. Nothing here checks that it is an enum.
		/// </summary>
		public Type m_enumType;

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumListLabelAttribute"/> class.
		/// </summary>
		/// <param name="i_type">I type.</param>
		public EnumListLabelAttribute(Type i_type)
		{
			m_enumType = i_type;
		}
	}
}
