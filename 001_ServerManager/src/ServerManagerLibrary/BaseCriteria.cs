using System;
using System.IO;

namespace ServerManagerLibrary
{
	[Serializable]
	public abstract class BaseCriteria : BaseModel
	{
		public const String AND = "AND";
		public const String OR = "OR";
		public static String CONTAINS = Resources.FILTER_CONTAINS;
		public static String DOES_NOT_CONTAIN = Resources.FILTER_DOES_NOT_CONTAIN;


		private short sequence = 0;
		protected String logical;
		protected bool not = false;
		[NonSerialized]
		protected BaseCriteriaGroup parent;

		protected abstract BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup p, bool isEndOfGroup);


		protected BaseCriteria()
		{
			logical = String.Empty;
		}

		protected BaseCriteria(BaseCriteriaGroup parent)
		{
			this.parent = parent;
			logical = String.Empty;
		}

		protected BaseCriteria(BaseCriteriaGroup parent, BinaryReader br) :
			base(br)
		{
			this.parent = parent;
		}

		protected BaseCriteria(BaseCriteriaGroup parent, BaseCriteria model) :
			this(parent)
		{
			Copy(model);
		}

		/// <summary>
		/// This method copies all the data from the parameter or base model type to this copy.
		/// </summary>
		/// <param name="baseModel">The model to copy the data from.</param>
		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);

			if (baseModel is BaseCriteria model)
			{
				sequence = model.Sequence;
				logical = model.Logical;
				not = model.Not;
			}
		}

		#region Public Properties

		/// <summary>
		/// This method is used to remove an object from its parent.
		/// </summary>
		public void Delete()
		{
			if (parent == null)
				return;

			parent.RemoveChild(this);
		}

		/// <summary>
		/// This method is used to move an object within its parent.
		/// </summary>
		public void Move(bool down)
		{
			if (parent == null)
				return;

			parent.MoveChild(this, down);
		}

		/// <summary>
		/// The property used to get or set the parent group of the this object.
		/// </summary>
		public BaseCriteriaGroup Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}

		/// <summary>
		/// The property used to get or set the sequence number of this subsection of the group.
		/// </summary>
		public short Sequence
		{
			get
			{
				return sequence;
			}
			set
			{
				if (sequence != value)
				{
					sequence = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// The property used to get or set logical for this object. A null or AND is used to denote
		/// a logical AND and a OR indicated a logical OR.
		/// </summary>
		public String Logical
		{
			get
			{
				return logical;
			}
			set
			{
				if (logical != value)
				{
					logical = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// The property used to get or set if not is used for this object.
		/// </summary>
		public bool Not
		{
			get
			{
				return not;
			}
			set
			{
				if (not != value)
				{
					not = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
        /// The method is used to insert a sub-group am existing BaseCriteria model.
		/// </summary>
		public void InsertGroup()
		{
			int index = sequence;
			BaseCriteriaGroup p = parent;

			// This check is need for the Complex filter to see if the finds/replaces should be 
			// nested or flow linearly.
			if (this is BaseCriteriaGroup)
			{
				// This reads the sibling just after this group; when this group is the last child
				// there is no such sibling.
				BaseCriteriaGroup g = p.Children.ContainsKey(Sequence + 1) ? p.Children[Sequence + 1] as BaseCriteriaGroup : null;
				if (g != null)
				{
					p.RemoveChild(this);

					BaseCriteriaGroup group1 = CreateCriteriaGroup(p, false);
					BaseCriteriaGroup group2 = CreateCriteriaGroup(p, true);

					group1.AddChild(this);
					parent = group1;

					group1.InsertChild(sequence, g);
					g.Parent = group1;

					// Index starts at this item's old sequence; the new group is inserted one
					// place before it and the end marker one place after.
					p.InsertChild(--index, group1);
					p.InsertChild(++index, group2);
				}

				return;
			}

			p.RemoveChild(this);
			
			BaseCriteriaGroup group = CreateCriteriaGroup(p, false);
			BaseCriteriaGroup endOf = CreateCriteriaGroup(p, true);

			group.AddChild(this);
			parent = group;
			
			p.InsertChild(--index, group);
			p.InsertChild(++index, endOf);
		}
		#endregion

		#region Interface Methods
		public override void SerializeIn(BinaryReader br)
		{
			// The field order is sequence as Int16, then logical, then not; derived classes write
			// their own data after these.
			sequence = br.ReadInt16();
			logical = br.ReadString();
			not = br.ReadBoolean();
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(sequence);
			bw.WriteString(logical);
			bw.Write(not);
		}

		public override bool Equals(object obj)
		{
			if (obj == this)
				return true;

			var model = obj as BaseCriteria;
			if (model == null)
				return false;

			if (sequence != model.Sequence)
				return false;

			if (logical != model.Logical)
				return false;

			if (not != model.Not)
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
