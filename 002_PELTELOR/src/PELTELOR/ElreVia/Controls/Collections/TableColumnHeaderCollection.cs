/*
 * Gives typed access to column headers stored in a CollectionWithEvents. Every add, insert, set
 * and remove goes through the inherited List, and the range methods add or insert headers one at a
 * time.
 */
using System;
using System.Linq;
using PELTELOR.ElreVia.ControlsContrib.Collections;
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.Controls.Collections
{
	public class TableColumnHeaderCollection: CollectionWithEvents
	{

		public TableColumnHeader this[int nIndex]
		{
			get { return (TableColumnHeader)this.List[nIndex]; }
			set { this.List[nIndex] = value; }
		}

		public virtual int Add(TableColumnHeader tvc)
		{
			return this.List.Add(tvc);
		}

		public virtual void AddRange(TableColumnHeaderCollection c)
		{
			foreach (TableColumnHeader tvc in c)
				this.Add(tvc);
		}

		public virtual bool Contains(TableColumnHeader tvc)
		{
			return this.List.Contains(tvc);
		}

		public virtual int IndexOf(TableColumnHeader tvc)
		{
			return this.List.IndexOf(tvc);
		}

		public virtual void Insert(int nIndex, TableColumnHeader tvc)
		{
			this.List.Insert(nIndex, tvc);
		}

		public virtual void InsertRange(int nIndex, TableColumnHeaderCollection c)
		{
			int i = 0;
			foreach (TableColumnHeader tvc in c)
			{
				// Each header goes at nIndex plus its position in c, so c's order is kept;
				// inserting A and B at 2 puts A at 2 and B at 3.
				this.Insert(nIndex + i, tvc);
				i++;
			}
		}
		
		public virtual void Remove(TableColumnHeader tvc)
		{
			this.List.Remove(tvc);
		}

	} // class TableColumnHeaderCollection
}
