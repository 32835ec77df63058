using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorroRex.LuaParser.Dom
{
	/// <summary>
	/// A list of DOM nodes (statements, expressions, names or table fields).
	/// </summary>
	public class LuaCollection<T> : List<T>
	{
	}

	/// <summary>
	/// The fields of a table constructor.
	/// </summary>
	public class LuaFieldCollection : LuaCollection<LuaFieldObject>
	{
		/// <summary>
		/// Adds a field; a null key makes a positional field.
		/// </summary>
		public void Add(LuaExpression key, LuaExpression value)
		{
			Add(new LuaFieldObject(key, value));
		}
	}

	/// <summary>
	/// A node that owns blocks of statements.
	/// </summary>
	public interface ILuaStatementsContainer
	{
		/// <summary>
		/// Returns the live statement lists of the node: writing an item changes the node.
		/// </summary>
		IEnumerable<IList> GetNestedStatements();
	}

	/// <summary>
	/// A node that owns child expressions.
	/// </summary>
	public interface ILuaExpressionsContainer
	{
		/// <summary>
		/// Returns the live lists of child expressions: writing an item changes the node.
		/// </summary>
		IEnumerable<IList> GetNestedExpressions();
	}

	/// <summary>
	/// A one-item list over a single child slot of a node; setting the item writes the slot.
	/// </summary>
	internal sealed class LuaSlot : Collection<LuaExpression>
	{
		private readonly Action<LuaExpression> m_setter;

		private LuaSlot(LuaExpression value, Action<LuaExpression> setter)
		{
			m_setter = setter;
			Items.Add(value);
		}

		/// <summary>
		/// Returns the slot list, or nothing when the slot is empty.
		/// </summary>
		public static IEnumerable<IList> Of(LuaExpression value, Action<LuaExpression> setter)
		{
			if(value != null)
				yield return new LuaSlot(value, setter);
		}

		protected override void SetItem(int index, LuaExpression item)
		{
			base.SetItem(index, item);
			m_setter(item);
		}
	}
}
