using System;

using MelriVan.Common;
using MelriVan.Services.Interface;

namespace MelriVan.Models.Arrays
{
    /// <summary>
    /// Pole s pevne danym maximalnim poctem prvku 
    /// </summary>
    public class ExtArray<T>
    {
        private IExtArrayItem<T>[] _items;

        private int _size;
        private int _upperIndex;
        private int _maxUsedIndex;
        private int _itemsCount;

        private object _lock;

        private bool _lockToAdd;
        private bool _isClosed;

        int m_Ident = 0;

        /// <summary>
        /// Shared empty array for each T, created once in the static constructor.
        /// </summary>
        public static T[] Empty;

        static ExtArray()
        {
            Empty = new T[0];
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="size">pocet prvku pole</param>
        public ExtArray(int size)
        {
            _size = size;
            _upperIndex = size - 1;
            _items = new IExtArrayItem<T>[_upperIndex + 1];
            _lock = new object();
            // -1 means no slot is used; Count is 0 at the same time.
            _maxUsedIndex = -1;
        }

        /// <summary>
        /// Indexer
        /// </summary>
        public IExtArrayItem<T> this[int index]
        {
            get
            {
                return _items[index];
            }
        }

        /// <summary>
        /// Pocet zaplnenych prvku pole
        /// </summary>
        public int Count
        {
            get
            {
                return _itemsCount;
            }
        }

        /// <summary>
        /// Nejvyssi obsazeny index pole
        /// </summary>
        public int MaxUsedIndex
        {
            get
            {
                return _maxUsedIndex;
            }
        }

        /// <summary>
        /// Nejvyssi index pole
        /// </summary>
        public int UpperArrayIndex
        {
            get
            {
                return _upperIndex;
            }
        }

        /// <summary>
        /// Kolekce uzamcena
        /// </summary>
        public bool LockToAdd
        {
            get
            {
                return _lockToAdd;
            }
        }

        /// <summary>
        /// Ziskani prvku podle indexu
        /// </summary>
        /// <param name="index">index prvku</param>
        /// <returns>referenci prvku nebo null</returns>
        public IExtArrayItem<T> GetItem(int index)
        {
            // Out-of-range indexes return null, while the indexer throws instead.
            if (index < 0 || index > _upperIndex)
            {
                return null;
            }
            return _items[index];
        }

        /// <summary>
        /// Pridani prvku do pole 
        /// </summary>
        /// <param name="item">vkladany prvek</param>
        /// <returns>Vraci index prvku v poli:
        /// -2: pole je uzamceno, nepovolen zapis
        /// -1: pole je plne
        /// >= 0: prvek pridan
        /// </returns>
        /// <remarks>
        /// Vklada prvek do prvniho volneho indexu 
        /// </remarks>
        public int Add(IExtArrayItem<T> item)
        {
            int ret = -1; // pole plne

            // This full check runs without the lock, so it can be out of date; the loop below
            // repeats the test under the lock and returns -1 if no free slot is found.
            if (_size == _itemsCount) // je jeste vubec kam zapisovat?
            {
                return ret;
            }
            lock (_lock)
            {
                if (!_lockToAdd && !_isClosed)
                {
                    for (int i = 0; i <= _upperIndex; i++)
                    {
                        if (_items[i] == null)
                        {
                            // The ident wraps from int.MaxValue back to 1, never to 0 or a
                            // negative value, so it stays positive.
                            if (m_Ident == int.MaxValue) m_Ident = 1;
                            else m_Ident++;
                            ret = i;
                            _items[ret] = item;
                            _itemsCount++;
                            if (_maxUsedIndex < ret)
                            {
                                _maxUsedIndex = ret;
                            }
                            // The item learns its slot and ident only after it is stored, still
                            // inside the lock.
                            item.SetExtArrayIndex(ret, m_Ident);
                            break;
                        }
                    }
                }
                else
                {
                    ret = -2;
                }
            }
            return ret;
        }

        /// <summary>
        /// Uzavreni pole pro dalsi vkladani
        /// </summary>
        public void SetLockToAdd()
        {
            lock (_lock)
            {
                _lockToAdd = true;
            }
        }

        /// <summary>
        /// Odstraneni prvku pole
        /// </summary>
        /// <param name="index">index prvku, ktery chceme ze pole odebrat</param>
        /// <param name="ident">identifikator prvku, ktery chceme ze pole odebrat</param>
        /// <returns>Reference prvku, ktery byl z pole odebran
        /// reference rovna null znamena prvek nenalezen
        /// v tomto pripade se prvek neodebral
        /// </returns>
        public IExtArrayItem<T> Remove(int index, int ident)
        {
            IExtArrayItem<T> returnItem = null;
            lock (_lock)
            {
                if (!_isClosed)
                {
                    // The index is not range-checked, so a value outside 0..UpperArrayIndex
                    // throws; after Close the method returns null.
                    returnItem = _items[index];
                    if (returnItem != null)
                    {
                        if (returnItem.Ident == ident)
                        {
                            _items[index] = null;
                            _itemsCount--;
                            if (_itemsCount == 0)
                            {
                                _maxUsedIndex = -1;
                            }
                            else
                            {
                                // The maximum is searched again only when the removed slot was the
                                // highest used one. Example: slots 0, 3 and 7 used, 7 removed, the
                                // scan downward finds 3.
                                if (_maxUsedIndex <= index)
                                {
                                    for (int i = index; i >= 0; i--)
                                    {
                                        if (_items[i] != null)
                                        {
                                            _maxUsedIndex = i;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A slot holding a different item is not removed, and null is returned.
                            returnItem = null;
                        }
                    }
                }
            }
            return returnItem;
        }

        /// <summary>
        /// Odstraneni prvku pole
        /// </summary>
        /// <param name="item">Odstranovany prvek</param>
        /// <returns>
        /// pokud hodnota je true, prvek byl odebran z pole
        /// pokud je false, ke smazani nedoslo
        /// </returns>
        /// <remarks>
        /// Pouzitelne v pripade, ze nama nemusi byt index prvku a jeho ident v poli znam. 
        /// Je ale treba aby sav class specifikovaal metodu RemoveByItemValidate pro
        /// prvek odpovidajici typu <c>IExtArrayItem<T></c> jehoz Item je naplnen
        /// odebirani prvku.
        /// </remarks>
        public bool Remove(IExtArrayItem<T> item)
        {
            IExtArrayItem<T> returnItem = null;
            lock (_lock)
            {
                if (!_isClosed)
                {
                    int index = item.Index;
                    returnItem = _items[index];
                    // The item itself decides whether the stored entry is the one to remove; when
                    // it declines, nothing changes and false is returned.
                    if (!item.RemoveByItemValidate(returnItem))
                    {
                        returnItem = null;
                    }
                    if (returnItem != null)
                    {
                        _items[index] = null;
                        _itemsCount--;
                        if (_itemsCount == 0)
                        {
                            _maxUsedIndex = -1;
                        }
                        else
                        {
                            if (_maxUsedIndex <= index)
                            {
                                for (int i = index; i >= 0; i--)
                                {
                                    if (_items[i] != null)
                                    {
                                        _maxUsedIndex = i;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return returnItem != null;
        }

        /// <summary>
        /// Uzavreni
        /// </summary>
        public void Close()
        {
            // Close runs once; later it does nothing. Afterwards the indexer and GetItem fail or
            // return null because the backing array is gone.
            lock(_lock)
            {
                if (!_isClosed)
                {
                    _isClosed = true;
                    _lockToAdd = true;
                    for(int i = 0; i <= _maxUsedIndex; i ++)
                    {
                        _items[i] = null;
                    }
                    _itemsCount = 0;
                    // MaxUsedIndex is -1 here, as for an empty array, so no slot is read afterwards.
                    _maxUsedIndex = -1;
                    _upperIndex = -1;
                    _items = null;
                }
           }
        }


    }
}
