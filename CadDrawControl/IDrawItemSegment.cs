/*
 * Declares a segment node of the drawing tree: a segment is itself an IDrawObject, yet it holds
 * child segments and figures. It carries name, flag, selection, visibility and draw-priority
 * state, and lets callers add, look up and remove contained items by ID or by UserObject.
 */
using System.Collections.Generic;

namespace CadDrawControl
{
	public interface IDrawItemSegment : IDrawObject
	{
		string Name { get; set; }
		ulong UserFlag { get; set; }
		bool IsSelecting { get; set; }
		bool IsSelected { get; set; }
		bool IsVisible { get; set; }
		int DrawPriority { get; set; }
		void SetSelectable(bool fTrue, bool fRecursive);
		void SetSelected_(bool fTrue, bool fRecursive);
		void SetSelecting_(bool fTrue, bool fRecursive);
		void SetVisible(bool fTrue, bool fRecursive);
		IEnumerable<IDrawItemSegment> Children { get; }
		IEnumerable<IDrawItemFigure> Figures { get; }
		IEnumerable<IDrawObject> GetItemsByID(int id);
		IDrawObject GetItemByID(int id);
		int RemoveItemsByID(int id);
		void AddItem(IDrawObject i);
		/// <summary>
		/// RemoveItem reports its outcome as a bool, whereas RemoveItemsByID and
		/// RemoveItemsByUserObject return an int.
		/// </summary>
		bool RemoveItem(IDrawObject i);
		void RemoveAlllItem();
		int RemoveItemsByUserObject(object userObject);
		/// <summary>
		/// Yields IDrawItemSegment, which is narrower than the IDrawObject results of the ID
		/// lookups.
		/// </summary>
		IEnumerable<IDrawItemSegment> GetItemsByUserObject(object userObject);
	
	}
}
