/*
 * Items receive an index and ident through SetExtArrayIndex, then expose both.
 */
using System;

namespace MelriVan.Services.Interface
{
    public interface IExtArrayItem<T>
    {
		void SetExtArrayIndex(int index, int ident);
		bool RemoveByItemValidate(IExtArrayItem<T> removingItem);
		int Index { get; }
		int Ident { get; }

	}
}
