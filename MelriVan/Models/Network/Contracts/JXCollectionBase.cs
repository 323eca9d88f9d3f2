/*
 * Generic contract carrying a list of items plus the response status inherited from
 * DataContractBase. Both constructors start with an empty list. DataContractJsonSerializer does
 * not run constructors, so after deserialization items is whatever the JSON contained.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Spolecna trida
    /// </summary>
    [DataContract]
    public class JXCollectionBase<T> : DataContractBase
    {
        [DataMember]
        public List<T> items { get; set; }

        public JXCollectionBase() : base()
        {
            this.items = new List<T>();
        }

        public JXCollectionBase(int capacity) : base()
        {
            if (capacity > 0)
                this.items = new List<T>();
            else
                this.items = new List<T>();
        }
    }
}
