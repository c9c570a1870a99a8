using System.Collections.Generic;

namespace Cyvato.Soldaro.Core.Dto.Helper
{
    /// <summary>
    /// A flat row that links to its parent through ParentId. Node below is the nested form.
    /// </summary>
    public class CustomTreeList
    {
        /// <summary>
        /// theId
        /// </summary>
        /// CategoryId
        /// GroupId
        public int Id { get; set; }
        /// <summary>
        /// The name
        /// </summary>
        /// CategoryName
        /// GroupName
        public string Name { get; set; }

        /// <summary>
        /// to use for hierarchy data 
        /// to put void if no need to use
        /// Parnet Id
        /// </summary>
        public int? ParentId { get; set; }
    }

    public class Node
    {
        public int Value { get; set; }
        public string Label { get; set; }
        public List<Node> Items { get; set; }

        public Node()
        {
            // Items starts empty, so leaf nodes carry an empty list rather than null.
            Items = new List<Node>();
        }
    }
}
