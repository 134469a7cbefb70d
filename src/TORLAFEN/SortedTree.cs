/*
 * Sorted collection built as an AA tree with parent links and subtree sizes, so both lookup by key
 * and access by position take a walk from the root. Insert and Delete relink nodes and then climb
 * parent pointers to the root, where Skew and Split restore the level rules and each weight is
 * recomputed. Equal keys are allowed. Add returns the node, which callers can later pass to
 * GetIndex, Remove or Changed after editing its key in place. Each insert, delete and clear bumps
 * _version, so open enumerators detect the change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace TORLAFEN {
    public class SortedTree<T> : IEnumerable<T>
    {
        private Node _root;
        /// <summary>
        /// Shared end marker used instead of null children: level 0, weight 0 and both links
        /// pointing to itself, so child.weight and child.level can be read without null checks.
        /// </summary>
        private readonly Node _sentinel;
        private int _version;

          /// <summary>
          /// Drops all nodes at once by pointing the root back at the sentinel; Count becomes 0
          /// because the sentinel's weight is 0.
          /// </summary>
          public void Clear()
        {
            _root = _sentinel;
            _version++;
        }

          /// <summary>
          /// Readonly, so the ordering is fixed once construction ends.
          /// </summary>
          public readonly IComparer<T> Comparer = Comparer<T>.Default;

          public SortedTree()
        {
            _root = _sentinel = new Node();
        }

        public SortedTree(IComparer<T> comparer, IEnumerable<T> items) : this()
        {
            Comparer = comparer;
            AddRange(items);
        }

          public SortedTree(IComparer<T> comparer) : this()
          {
              Comparer = comparer;
          }
          
          /// <summary>
          /// Right rotation, applied when the left child is on the same level as node. Weights are
          /// recomputed for node first and then for the new top, because the top's weight depends
          /// on node's. The ref argument is replaced by the new top; with updateParent the parent's
          /// link or _root is redirected, otherwise assigning through the ref already updates the
          /// caller's child field.
          /// </summary>
          private void Skew(ref Node node, bool updateParent)
          {
              if (node.level != node.left.level || ReferenceEquals(node, _sentinel)) return;
              var parent = node.parent;
              var isLeft = (parent != null && ReferenceEquals(parent.left, node));
              var left = node.left;
              node.left = left.right;
              node.weight = node.left.weight + node.right.weight + 1;
              if (!ReferenceEquals(left.right, _sentinel))
                  left.right.parent = node;
              if (!ReferenceEquals(left, _sentinel))
                  left.parent = node.parent;
              left.right = node;
              left.weight = left.left.weight + left.right.weight + 1;

              if (!ReferenceEquals(node, _sentinel))
                  node.parent = left;
              if (updateParent)
              {
                  if (parent == null)
                      _root = left;
                  else if (isLeft)
                      parent.left = left;
                  else
                      parent.right = left;
              }
              node = left;
          }

          /// <summary>
          /// Left rotation, applied when two right links in a row stay on node's level; the right
          /// child becomes the top and moves up one level. Weights and parent links are handled as
          /// in Skew.
          /// </summary>
          private void Split(ref Node node, bool updateParent)
          {
              if (node.right.right.level != node.level || ReferenceEquals(node, _sentinel)) return;
              var parent = node.parent;
              var isLeft = (parent != null && ReferenceEquals(parent.left, node));
              var right = node.right;
              node.right = right.left;
              node.weight = node.left.weight + node.right.weight + 1;
              if (!ReferenceEquals(right.left, _sentinel))
                  right.left.parent = node;
              if (!ReferenceEquals(right, _sentinel))
                  right.parent = node.parent;
              right.left = node;
              right.weight = right.left.weight + right.right.weight + 1;

              if (!ReferenceEquals(node, _sentinel))
                  node.parent = right;
              node = right;
              node.level++;

              if (updateParent)
              {
                  if (parent == null)
                      _root = right;
                  else if (isLeft)
                      parent.left = right;
                  else
                      parent.right = right;
              }
              node = right;
          }

        /// <summary>
        /// The root's weight is the size of the whole tree; an empty tree's root is the sentinel,
        /// which gives 0.
        /// </summary>
        public int Count { get { return _root.weight; } }

        /// <summary>
        /// Descends from the root, going left on ties so a new key lands before existing equal
        /// keys, and adds left.weight + 1 at each right turn to get the new node's position.
        /// Example: root 5 with two nodes on its left and none on its right; inserting 7 turns
        /// right once, so ind = 3, and it is attached as the root's right child.
        /// </summary>
        private Node Insert(Node newNode, out int ind)
        {
            ind = 0;
            var currentNode = _root;
            Node parent = null;
            var isLeft = false;
            while (!ReferenceEquals(currentNode, _sentinel))
            {
                var result = Comparer.Compare(newNode.key, currentNode.key);                
                parent = currentNode;
                if (result <= 0)
                {
                    isLeft = true;
                    currentNode = currentNode.left;
                }
                else
                {
                    ind += currentNode.left.weight +1; 
                    isLeft = false;
                    currentNode = currentNode.right;
                }
            }
            // Bumped before relinking so any open enumerator fails on its next MoveNext.
            _version++;
            if (parent == null)
                _root = newNode;
            else if (isLeft)
            {
                parent.left = newNode;
                newNode.parent = parent;
            }
            else
            {
                parent.right = newNode;
                newNode.parent = parent;
            }
              // Rebalancing starts at the new node's parent; when the tree was empty, parent is
              // null and the loop does nothing.
              RebalanceInsertion(parent);
            return newNode;
        }

          /// <summary>
          /// Walks all the way to the root rather than stopping once balance holds, because every
          /// ancestor's weight has grown by one.
          /// </summary>
          private void RebalanceInsertion(Node node)
          {
              while (node != null)
              {                  
                  Skew(ref node, true);          
                  Split(ref node, true);
                  node.weight = node.left.weight + node.right.weight + 1;
                  node = node.parent;
              }
          }

          /// <summary>
          /// Removes one node with an equal key, the first one the search meets, and reports
          /// whether any matched.
          /// </summary>
          public bool Remove(T key)
        {
            var node = Search(_root, key);
            if (node == null)
                return false;

            Delete(node);
            return true;
        }

        

        /// <summary>
        /// Takes a node returned by Add, which must still be linked into this tree.
        /// </summary>
        public void Remove(Node node)
        {
            Delete(node);
        }

        public void RemoveAt(int index)
        {
            Delete(GetNodeAt(index));
        }

          /// <summary>
          /// Climbs from the point of removal to the root. A node with a child now two levels below
          /// it drops one level, and its right child is capped at the new level. Then three skews
          /// and two splits restore the AA shape. Weights are recomputed at every step whether or
          /// not a rotation happened.
          /// </summary>
          private void RebalanceDeletion(Node node)
          {
              while (node != null)
              {                  
                  if (node.left.level < node.level - 1 || node.right.level < node.level - 1)
                  {
                      node.level--;
                      if (node.right.level > node.level)
                          node.right.level = node.level;
                      Skew(ref node, true);
                      Skew(ref node.right, false);
                      Skew(ref node.right.right, false);
                      Split(ref node, true);
                      Split(ref node.right, false);
                  }
                  node.weight = node.left.weight + node.right.weight + 1;
                  node = node.parent;
              }
          }

          private void Delete(Node node)
        {            
            _version++;
            Node parent = null;            
                //node has no right subtree
                if (ReferenceEquals(node.right, _sentinel))
                {
                    // Under the AA level rules a node without a right child has level 1 and no
                    // left child, so it is a leaf and can simply be unlinked; a lone root leaves
                    // the tree empty.
                    if (node.parent == null)
                    {
                        _root = _sentinel;
                        return; 
                    }
                    parent = node.parent;
                    if (ReferenceEquals(parent.left, node))
                        parent.left = _sentinel;
                    else
                        parent.right = _sentinel;
                    // Reset so the detached node can be inserted again, as Changed does.
                    NullNode(node);
                }
                else
                {
                    //node has right subtree
                    var leaf = node.right;
                    // Finds the in-order successor, the leftmost node of the right subtree, which
                    // then takes node's place.
                    while (!ReferenceEquals(leaf.left, _sentinel))                        
                        leaf = leaf.left;                        
                       parent = ReplaceNode(node, leaf);
                       leaf = parent;
                }                            
            // Starts at the spot whose subtree shrank, so weights and levels are fixed from there
            // to the root.
            RebalanceDeletion(parent);
        }

          /// <summary>
          /// Lifts leaf out of its spot, putting its right child there, then moves leaf into node's
          /// position with node's children and level. Returns where rebalancing should start:
          /// leaf's old parent, or leaf's right child when it had one. If that point is node
          /// itself, which is being discarded, leaf is returned instead. leaf's weight is left as
          /// it was and gets fixed by the upward walk in RebalanceDeletion.
          /// </summary>
          private Node ReplaceNode(Node node, Node leaf)
        {
            var parent = leaf.parent;
            if (ReferenceEquals(leaf.parent.left, leaf))
                leaf.parent.left = leaf.right;
            else
                leaf.parent.right = leaf.right;

            if (node.parent == null)
                _root = leaf;
            else if (ReferenceEquals(node.parent.left, node))
                node.parent.left = leaf;
            else
                node.parent.right = leaf;

            if (!ReferenceEquals(leaf.right, _sentinel))
            {
                leaf.right.parent = leaf.parent;
                parent = leaf.right;
            }
            leaf.parent = node.parent;
            leaf.left = node.left;
            leaf.right = node.right;
            leaf.level = node.level;
            if (!ReferenceEquals(leaf.left, _sentinel))
                leaf.left.parent = leaf;
            if (!ReferenceEquals(leaf.right, _sentinel))
                leaf.right.parent = leaf;

            NullNode(node);
            return ReferenceEquals(parent, node) ? leaf : parent;
        }

          /// <summary>
          /// Gives a removed node the state of a fresh leaf: level 1, weight 1, sentinel children
          /// and no parent. GetIndex uses the null parent to recognise detached nodes.
          /// </summary>
          private void NullNode(Node node)
          {
              node.left = node.right = _sentinel;
              node.level = 1;
              node.weight = 1;
              node.parent = null;
          }

        /// <summary>
        /// Returns the first node on the search path whose key compares equal, or null when none
        /// does.
        /// </summary>
        private Node Search(Node node, T key)
        {
            while (!ReferenceEquals(node, _sentinel))
            {
                var result = Comparer.Compare(key, node.key);

                if (result == 0)
                    return node;                    

                if (result > 0)
                    node = node.right;
                else
                    node = node.left;
            }
            return null;
        }

        /// <summary>
        /// weight is the number of nodes in the subtree rooted here, itself included; level is the
        /// AA level, 1 for leaves and 0 only for the sentinel.
        /// </summary>
        public class Node
        {
           internal int weight;
              internal int level;
            internal Node left;
            internal Node right;
           internal Node parent;
            internal T key;

              /// <summary>
              /// Sentinel constructor: level 0, weight left at 0 and both links pointing to itself.
              /// </summary>
              internal Node()
              {
                  level = 0;
                  left = right = this;
              }

              internal Node(T key, Node sentinel)
              {
                  level = 1;
                  left = sentinel;
                  right = sentinel;
                  this.key = key;
                  weight = 1;
              }

              /// <summary>
              /// Prints the subtree in order, with the sentinel shown as a dot; a leaf holding 5
              /// prints as (./5\.).
              /// </summary>
              public override string ToString()
              {
                  if (ReferenceEquals(left, this) && ReferenceEquals(right, this))
                      return ".";
                  return String.Format("({0}/{1}\\{2})", left, key, right);
              }          
        }      

        /// <summary>
        /// enm counts the nodes known to come before the current subtree, so left.weight + enm is
        /// the current node's position, and each right turn adds left.weight + 1. Returns the
        /// position of the first equal key met on the path, which with duplicates need not be the
        /// lowest one, or -1 when the key is absent.
        /// </summary>
        public int IndexOf(T key)
        {
            var currentNode = _root;
            var enm = 0;
            while (!ReferenceEquals(currentNode, _sentinel))
            {
                var comp = currentNode.left.weight+enm;
                var result = Comparer.Compare(key, currentNode.key);

                if (result == 0)
                    return comp;                   

                if (result > 0)
                {
                    enm = enm + currentNode.weight - currentNode.right.weight;
                    currentNode = currentNode.right;
                }
                else
                {
                    currentNode = currentNode.left;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the inserted node so callers can later use it with GetIndex, Remove(Node) or
        /// Changed.
        /// </summary>
        public Node Add(T key)
        {
            int ind;
            return Insert(new Node(key, _sentinel), out ind);
        }

        public Node Add(T key, out int newIndex)
        {
            return Insert(new Node(key, _sentinel), out newIndex);
        }

        public void AddRange(IEnumerable<T> range)
        {
            foreach (var item in range)
            {
                Add(item);
            }
        }

        public bool ContainsKey(T item)
        {
            return Search(_root, item) != null;
        }

        public T this[int idx]
        {
            get { return GetNodeAt(idx).key; }
        }

        /// <summary>
        /// Meant for use after a node's key was changed in place. If the key no longer lies
        /// strictly between its in-order neighbours, the node is removed and reinserted and its new
        /// position is returned; otherwise the result is -1. Example: keys 1, 5, 9 with 5 changed
        /// to 10; the successor 9 is &lt;= 10, so the node moves and 2 is returned.
        /// </summary>
        public int Changed(Node node)
        {
            var left = GetLeft(node);
            var right = GetRight(node);

            // A neighbour that is node itself means there is no neighbour on that side.
            if (!ReferenceEquals(left, node) && Comparer.Compare(left.key, node.key) >= 0 ||
                !ReferenceEquals(right, node) && Comparer.Compare(right.key, node.key) <= 0)
            {
                Delete(node);
                int created;
                Insert(node, out created);
                return created;
            }
            return -1;
        }

        /// <summary>
        /// Removes the run of consecutive nodes starting at position from whose keys satisfy the
        /// predicate, then reinserts them by key. Each removal shifts the next node into position
        /// from, so the same index is read again. The result is the smaller of from and every
        /// position reported on reinsertion; nodes below it keep their positions. from must be a
        /// valid index, since GetNodeAt throws otherwise.
        /// </summary>
        public int Changed(int from, Predicate<T> predicate)
        {
            var list = new List<Node>();
                                              
            var node = GetNodeAt(from);
            while (predicate(node.key))
            {
                list.Add(node);
                Delete(node);
                // Stops once the removed node was the last one, because no node is left at
                // position from.
                if(from == Count)
                    break;
                node = GetNodeAt(from);                
            }
            var least = from;
            foreach (var n in list)
            {
                int ind;
                Insert(n, out ind);
                if (ind < least)
                    least = ind;
            }
            return least;
        }

        /// <summary>
        /// In-order successor: the leftmost node of the right subtree, else the nearest ancestor
        /// reached from a left child, or node itself when there is none.
        /// </summary>
        private Node GetRight(Node node)
        {
            return !ReferenceEquals(node.right, _sentinel) ? GetLeftChild(node.right) : GetRightParent(node) ?? node;
        }

        /// <summary>
        /// In-order predecessor: the rightmost node of the left subtree, else the nearest ancestor
        /// reached from a right child, or node itself when there is none.
        /// </summary>
        private Node GetLeft(Node node)
        {
            return !ReferenceEquals(node.left, _sentinel)? GetRightChild(node.left) : GetLeftParent(node)?? node;
        }

        /// <summary>
        /// Climbs until the current node is a left child and returns that parent, or null once the
        /// root is passed.
        /// </summary>
        private Node GetRightParent(Node node)
        {
            if (node.parent == null) return null;
            return ReferenceEquals(node.parent.left, node) ? node.parent : GetRightParent(node.parent);
        }

        private Node GetLeftParent(Node node)
        {
            if (node.parent == null) return null;
            return !ReferenceEquals(node.parent.right, node) ? GetLeftParent(node.parent) : node.parent;
        }

        private Node GetLeftChild(Node node)
        {
            return ReferenceEquals(node.left, _sentinel) ? node: GetLeftChild(node.left);
        }

        private Node GetRightChild(Node node)
        {
            return ReferenceEquals(node.right, _sentinel) ? node : GetRightChild(node.right);
        }

        /// <summary>
        /// Returns -1 for a node detached by NullNode. Otherwise it starts with left.weight + 1
        /// and, at each step up where the current node is a right child, adds parent.weight -
        /// child.weight, which is the parent's left subtree plus the parent. Subtracting 1 makes
        /// the count zero-based. Example: a leaf that is the root's left child gives 1 - 0 = 1,
        /// then 0.
        /// </summary>
        public int GetIndex(Node node)
        {
            if (!ReferenceEquals(node, _root) && node.parent == null)
                return -1;            
            var parent = node;
            var index = node.weight - node.right.weight;            
            while (!ReferenceEquals(parent, _root))
            {
                index += ReferenceEquals(parent.parent.right, parent) ? parent.parent.weight - parent.weight : 0;
                parent = parent.parent;
            }
            return index-1;
        }

        /// <summary>
        /// Same walk as IndexOf, steered by position instead of by key.
        /// </summary>
        public Node GetNodeAt(int idx)
        {
            if (idx >= Count || idx < 0)
                throw new IndexOutOfRangeException(string.Format("Index:{0} should be from 0 to count: {1}", idx, Count));
            var currentNode = _root;
            var enm = 0;
            while (!ReferenceEquals(currentNode, _sentinel))
            {
                var comp = currentNode.left.weight + enm;
                if (idx == comp)
                    return currentNode;

                if (idx > comp)
                {
                    enm = enm + currentNode.weight - currentNode.right.weight;
                    currentNode = currentNode.right;
                }
                else
                {
                    currentNode = currentNode.left;
                }
            }
            // Reached only if the stored weights disagree with the tree's actual shape.
            throw new Exception(string.Format("Can't fine index:{0}, bad comparison", idx));           
        }

        public override string ToString()
        {
            return string.Format("Count = {0}", Count);
        }

        /// <summary>
        /// Conditional, so calls to it are removed from builds without DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
          internal void InternalCheck()
          {
              if (_root.parent != null)
                  throw new Exception("root parent not null");
              int cnt = 0;
              if (Count != cnt)
                  throw new Exception("count unsync");
          }

          /// <summary>
          /// Checks the AA level rules and the parent links at a single node.
          /// </summary>
          [Conditional("DEBUG")]
        private void TraverseCheck(Node node, ref int cnt)
        {
            if (ReferenceEquals(node, _sentinel)) return;

            cnt++;
            if (node == null)
                throw new Exception("null node");
            if (node.left.level != node.level - 1)
                throw new Exception("left level error");

            if (node.right.right.level < node.level - 2)
              throw new Exception("right.right level error");

            if (!ReferenceEquals(node.left, _sentinel) && node.left.parent != node)
                throw new Exception("tree unsync");

            if (!ReferenceEquals(node.right, _sentinel) && node.right.parent != node)
                throw new Exception("tree unsync");

            if (node.parent != null && !ReferenceEquals(node.parent.left, node) && !ReferenceEquals(node.parent.right, node))
                throw new Exception("tree unsync");
        }

        /// <summary>
        /// Deferred: the start position is looked up each time an enumerator is created, and it
        /// must be a valid index unless it is 0.
        /// </summary>
        public IEnumerable<T> EnumerateFrom(int index)
        {
            return new EnumerableFrom(this, index);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new Enumerator(this);
        } 
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(this);
        }
        

        private struct EnumerableFrom : IEnumerable<T>
        {
            readonly int _start;
            private readonly SortedTree<T> _set;
            
            public EnumerableFrom(SortedTree<T> set, int start)
            {
                _set = set;
                _start = start;
            }

            public IEnumerator<T> GetEnumerator()
            {
                return new Enumerator(_set, _start);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return new Enumerator(_set, _start);
            }
        }

        /// <summary>
        /// In-order traversal with an explicit stack whose top is always the next node to yield;
        /// the stack holds nodes whose right subtrees are still unvisited. The tree version is
        /// captured at creation and compared again in MoveNext and Reset.
        /// </summary>
        public struct Enumerator : IEnumerator<T>
        {
            readonly SortedTree<T> _tree;
            readonly int _version;
            readonly Stack<Node> _stack;
            readonly int _start;
            Node _current;

            internal Enumerator(SortedTree<T> set, int start)
            {
                _tree = set;
                _version = _tree._version;
                _stack = new Stack<Node>(2 * (int)Math.Log(set.Count, 2) + 2);
                _current = null;
                _start = start;
                Intialize(start);
            }

            internal Enumerator(SortedTree<T> set) : this(set, 0)
            {
            }

            /// <summary>
            /// For start 0 it pushes the left spine from the root. Otherwise it climbs from the
            /// start node to the root, keeping the start node and each ancestor reached from its
            /// left side: exactly the later nodes whose right subtrees are still unvisited. The
            /// temporary stack reverses them so the start node ends up on top.
            /// </summary>
            private void Intialize(int start)
            {
                _current = null;
                if (start == 0)
                {
                    var node = _tree._root;
                    while (!ReferenceEquals(node, _tree._sentinel))
                    {
                        _stack.Push(node);
                        node = node.left;
                    }
                    return;
                }
               
                var startnode = _tree.GetNodeAt(start);
                // prev starts as the start node's left child, so the first test pushes the start
                // node itself.
                var prev = startnode.left;
                var stack = new Stack<Node>();               
                while(startnode != null)
               {
                   if (ReferenceEquals(prev, startnode.left))
                   {
                       stack.Push(startnode);
                   }                  
                   prev = startnode;
                   startnode = startnode.parent;
               }
                while (stack.Count > 0)
                    _stack.Push(stack.Pop());
                
            }

            /// <summary>
            /// Pops the next node and pushes the left spine of its right subtree, so the following
            /// node in order is on top.
            /// </summary>
            public bool MoveNext()
            {
                if (_version != _tree._version)
                    throw new InvalidOperationException("Collection was modified");

                if (_stack.Count == 0)
                {
                    _current = null;
                    return false;
                }               

                _current = _stack.Pop();
                var node = _current.right;
                while (!ReferenceEquals(node, _tree._sentinel))
                {
                    _stack.Push(node);
                    node = node.left;
                }
                return true;
            }

            public void Dispose()
            {
            }

            /// <summary>
            /// Gives default(T) before the first MoveNext and after the end, where the non-generic
            /// Current throws instead.
            /// </summary>
            public T Current
            {
                get
                {
                    return _current == null ? default(T) : _current.key;
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    if (_current == null)
                        throw new InvalidOperationException("Current is not defined");
                    return _current.key;
                }
            }
            
            internal bool NotStartedOrEnded { get { return _current == null; } }         

            /// <summary>
            /// Rebuilds the stack from the stored start position, provided the tree has not changed
            /// since the enumerator was created.
            /// </summary>
            internal void Reset()
            {
                if (_version != _tree._version)
                    throw new InvalidOperationException("Collection was modified");
                _stack.Clear();
                Intialize(_start);
            }

            void IEnumerator.Reset()
            {
                Reset();
            }
        }
    }
}
