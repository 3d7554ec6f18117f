/*
 * A generic doubly linked list of reference-type items that works as a queue or a stack from
 * either end: push and pop act on the tail, unshift and shift on the head. first_node, last_node
 * and count are kept in step by every mutating method. Whenever count drops to zero, clear()
 * resets both ends to null, so empty is read from first_node alone. remove, pull_back and
 * pull_infront find items by reference equality, and the walks in remove and each throw if they
 * run for more steps than the count allows.
 */
using System;

namespace utilities
{
    [Serializable]
    public class SimpleQueue<T> where T : class
    {

        /// <summary>
        /// Link cell; prev and next are null at the ends of the list.
        /// </summary>
        class Node<T> where T : class
        {
            public Node<T> next;
            public Node<T> prev;
            public T data;

            public Node(T d)
            {
                next = null;
                prev = null;

                data = d;
            }

            /// <summary>
            /// Unlinks this node by joining its neighbours to each other. It leaves its own links
            /// and first_node/last_node untouched, so the caller must move those ends first.
            /// </summary>
            public void fold()
            {
                if (next != null)
                {
                    next.prev = prev;
                }

                if (prev != null)
                {
                    prev.next = next;
                }
            }
        }


        Node<T> first_node;
        Node<T> last_node;

        public SimpleQueue()
        {
            count = 0;
            clear();
        }

        public T first
        {
            get { return first_node == null ? null : first_node.data; }
        }

        public T last
        {
            get { return last_node == null ? null : last_node.data; }
        }

        public bool empty
        {
            get { return first_node == null; }
        }

        public int count { get; private set; }

        public void push(T item)
        {
            Node<T> new_node = new Node<T>(item);

            // An empty list gets the new node as both head and tail.
            if (last_node == null)
            {
                first_node = last_node = new_node;
                count = 1;

                return;
            }

            last_node.next = new_node;
            new_node.prev = last_node;
            last_node = new_node;
            ++count;
        }

        public void unshift(T item)
        {
            Node<T> new_node = new Node<T>(item);

            if (first_node == null)
            {
                first_node = last_node = new_node;
                count = 1;

                return;
            }

            first_node.prev = new_node;
            new_node.next = first_node;
            first_node = new_node;
            ++count;
        }

        /// <summary>
        /// Removes and returns the tail item, or null when empty; a stored null item also comes
        /// back as null, so the two cases look alike.
        /// </summary>
        public T pop()
        {
            if (count == 0)
            {
                return null;
            }

            Node<T> last = last_node;

            last_node = last_node.prev;

            --count;

            // Taking the last item resets the list so no stale tail remains; otherwise the new
            // tail's next link is cut.
            if (count == 0)
            {
                clear();
            }

            else
            {
                last_node.next = null;
            }

            return last.data;
        }

        /// <summary>
        /// Removes and returns the head item, or null when empty, mirroring pop.
        /// </summary>
        public T shift()
        {
            if (count == 0)
            {
                return null;
            }

            Node<T> first = first_node;

            first_node = first_node.next;
            --count;

            if (count == 0)
            {
                clear();
            }
            else
            {
                first_node.prev = null;
            }

            return first.data;
        }

        /// <summary>
        /// Moves data to the tail by removing and then pushing it; with zero or one item nothing is
        /// done. If data is not in the list, remove does nothing and push still appends it.
        /// </summary>
        public void pull_back(T data)
        {
            if (count <= 1)
            {
                return;
            }
            remove(data);
            push(data);
        }

        /// <summary>
        /// Same as pull_back, but moves data to the head.
        /// </summary>
        public void pull_infront(T data)
        {
            if (count <= 1)
            {
                return;
            }
            remove(data);
            unshift(data);
        }

        /// <summary>
        /// Removes the first node whose item is the same reference as data and leaves later
        /// duplicates in place. With one item, the list is cleared only if that item matches; with
        /// none, nothing happens.
        /// </summary>
        public void remove(T data)
        {
            if (count > 1)
            {
                int counter = 0;
                Node<T> node = first_node;

                while (node != null)
                {
                    if (node.data == data)
                    {
                        // The ends are moved before fold, so the head or tail never points at the
                        // removed node.
                        if (node == first_node)
                        {
                            first_node = first_node.next;
                        }
                        else if (node == last_node)
                        {
                            last_node = last_node.prev;
                        }

                        node.fold();

                        --count;

                        break;
                    }

                    node = node.next;
                    ++counter;

                    // Guards against a cyclic chain: a walk of count+1 nodes is allowed and any
                    // longer one throws. With count 3 it throws after the fifth node.
                    if (counter > count + 1)
                    {
                        throw new Exception("big loop");
                    }
                }
            }
            else if (first == data)
            {
                clear();
            }
        }

        public void clear()
        {
            first_node = last_node = null;
            count = 0;
        }

        /// <summary>
        /// Calls action on each item from head to tail, with the same loop guard as remove.
        /// </summary>
        public void each(Action<T> action)
        {
            Node<T> node = first_node;
            int counter = 0;

            while(node != null)
            {
                action(node.data);

                node = node.next;
                ++counter;

                if (counter > count + 1)
                {
                    throw new Exception("big loop");
                }
            }
        }
    }
}
