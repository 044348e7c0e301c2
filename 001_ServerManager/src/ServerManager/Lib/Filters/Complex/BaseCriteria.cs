using System;
using System.DirectoryServices;
using System.IO;

using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.Filters.Complex
{
    /// <summary>
    /// One node of a complex filter: a single criterion or a group. It knows its place in the
    /// parent group (Sequence), how it joins the node before it (Logical: empty or "AND" for and,
    /// "OR" for or) and whether its result is negated (Not). The binary form is a version byte,
    /// the sequence, the logical operator and the not flag; the subclass's fields follow.
    /// </summary>
    [Serializable]
    public abstract class BaseCriteria
    {
        public const string AND = "AND";
        public const string OR = "OR";

        private const byte VERSION_1 = 1;

        private short sequence;
        protected string logical;
        protected bool not;

        [NonSerialized]
        protected BaseCriteriaGroup parent;

        protected abstract BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup p, bool isEndOfGroup);

        protected BaseCriteria(BaseCriteriaGroup parent)
        {
            this.parent = parent;
            this.logical = string.Empty;
        }

        protected BaseCriteria(BaseCriteriaGroup parent, BinaryReader br)
        {
            this.parent = parent;

            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("BaseCriteria: Invalid version");
            }

            this.sequence = br.ReadInt16();
            this.logical = br.ReadString();
            this.not = br.ReadBoolean();
        }

        protected BaseCriteria(BaseCriteriaGroup parent, BaseCriteria src)
            : this(parent)
        {
            this.sequence = src.sequence;
            this.logical = src.logical;
            this.not = src.not;
        }

        public BaseCriteriaGroup Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        public short Sequence
        {
            get { return this.sequence; }
            set { this.sequence = value; }
        }

        public string Logical
        {
            get { return this.logical; }
            set { this.logical = value; }
        }

        public bool Not
        {
            get { return this.not; }
            set { this.not = value; }
        }

        /// <summary>
        /// Removes this node from its parent group; a root has none.
        /// </summary>
        public void Delete()
        {
            if (this.parent != null)
            {
                this.parent.RemoveChild(this);
            }
        }

        /// <summary>
        /// Moves this node one place down (or up) within its parent group.
        /// </summary>
        public void Move(bool down)
        {
            if (this.parent != null)
            {
                this.parent.MoveChild(this, down);
            }
        }

        /// <summary>
        /// Wraps this node in a new group: a start node takes its place in the parent and an end
        /// node follows it. A group start moves in together with its end node.
        /// </summary>
        public void InsertGroup()
        {
            int index = this.sequence;
            BaseCriteriaGroup p = this.parent;

            if (this is BaseCriteriaGroup)
            {
                BaseCriteriaGroup endOfThis = p.Children[this.sequence + 1] as BaseCriteriaGroup;
                if (endOfThis != null)
                {
                    p.RemoveChild(this);

                    BaseCriteriaGroup outer = CreateCriteriaGroup(p, false);
                    BaseCriteriaGroup outerEnd = CreateCriteriaGroup(p, true);

                    outer.AddChild(this);
                    this.parent = outer;
                    outer.InsertChild(this.sequence, endOfThis);
                    endOfThis.Parent = outer;

                    p.InsertChild(--index, outer);
                    p.InsertChild(++index, outerEnd);
                }
                return;
            }

            p.RemoveChild(this);

            BaseCriteriaGroup group = CreateCriteriaGroup(p, false);
            BaseCriteriaGroup endOfGroup = CreateCriteriaGroup(p, true);

            group.AddChild(this);
            this.parent = group;

            p.InsertChild(--index, group);
            p.InsertChild(++index, endOfGroup);
        }

        public virtual void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(this.sequence);
            bw.Write(this.logical ?? string.Empty);
            bw.Write(this.not);
        }

        /// <summary>
        /// Each kind of criterion answers for the objects it filters; asking it about another kind
        /// is a fault of the caller.
        /// </summary>
        public virtual bool IsMatch(DirectoryEntry de)
        {
            throw new NotSupportedException(this.GetType().Name + " does not filter directory entries.");
        }

        public virtual bool IsMatch(CBEventLogEntry e)
        {
            throw new NotSupportedException(this.GetType().Name + " does not filter event log entries.");
        }

        public virtual bool IsMatch(SyslogEntry e)
        {
            throw new NotSupportedException(this.GetType().Name + " does not filter syslog entries.");
        }

        public virtual bool IsMatch(TextLogEntry e)
        {
            throw new NotSupportedException(this.GetType().Name + " does not filter text log entries.");
        }

        /// <summary>
        /// Same place, operator and negation (a null operator counts as empty).
        /// </summary>
        public override bool Equals(object obj)
        {
            BaseCriteria rhs = obj as BaseCriteria;
            if (rhs == null)
            {
                return false;
            }

            return this.sequence == rhs.sequence
                && (this.logical ?? string.Empty) == (rhs.logical ?? string.Empty)
                && this.not == rhs.not;
        }

        public override int GetHashCode()
        {
            return this.sequence.GetHashCode() ^ this.not.GetHashCode();
        }
    }
}
