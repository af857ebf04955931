using System.Collections;
using System.Collections.Generic;

namespace bets
{
    /// <summary>
    /// A named value with ordered child nodes, like one entry of a PHP array. ToString gives the
    /// value, and the name indexer gives null when no child has that name.
    /// </summary>
    public class BetsNode : IEnumerable
    {
        private string name = "";
        private string value = "";
        private List<BetsNode> nodes = new List<BetsNode>();

        public BetsNode this[int index]
        {
            get { return nodes[index]; }
        }

        public BetsNode this[string name]
        {
            get { return nodes.Find(delegate(BetsNode n) { return n.name == name; }); }
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public string getName() { return name; }

        public string getValue() { return value; }

        public override string ToString() { return value; }

        public void Clear()
        {
            nodes.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        public BetsNode addNode(string name, string value)
        {
            BetsNode node = new BetsNode();
            node.name = name;
            node.value = value;
            nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Sets the value of the child with that name, or appends one, so a name is never stored
        /// twice.
        /// </summary>
        public void add_by_replace(string name, string value)
        {
            BetsNode node = this[name];
            if (node == null)
                addNode(name, value);
            else
                node.value = value;
        }
    }
}
