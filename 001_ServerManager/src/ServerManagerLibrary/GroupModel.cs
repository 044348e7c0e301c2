/*
 * Describes one explorer group: its name, the kind of object it holds, and the id of its parent
 * group, where a parent id of 0 marks a root. The Name and ParentId setters mark the model dirty
 * on change, and GetObjectType maps the held kind to the model class of its members. SerializeIn
 * reads version 0 or 1 and rewrites version-0 group kinds to the kind of their members.
 * SerializeOut always writes version 1, so old streams are converted on the next save.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class GroupModel : BasePkIdModel
    {
        #region Variables

        private string name;
        private uint parentId;

        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        #endregion

        #region Constructors

        public GroupModel() : base() { }

        /// <summary>
        /// Used to create a new group.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="parentId"></param>
        public GroupModel(ExplorerObjectTypes type, uint parentId = 0)
        {
            this.name = Resources.NEW_GROUP;
            Type = type;
            this.parentId = parentId;
        }

        /// <summary>
        /// Used to create a new group.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="parentId"></param>
        public GroupModel(ExplorerObjectTypes type, string name, uint parentId = 0)
        {
            this.name = name;
            Type = type;
            this.parentId = parentId;
        }

        /// <summary>
        /// Used to create a new group.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="parent"></param>
        public GroupModel(string name, GroupModel parent)
        {
            this.name = name;
            this.parentId = (parent != null ? parent.Id : 0);
            if (parent != null)
            {
                Type = parent.Type;
            }
        }

        public GroupModel(BinaryReader br) : base(br) { }

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="model"></param>
        public GroupModel(GroupModel model, bool copy = false) : base(model, copy)
        {
            name = model.Name;
            Type = model.Type;
            parentId = model.ParentId;
        }

        #endregion

        #region Methods

        public override void Copy(BaseModel model)
        {
            // Copying onto itself returns at once, so the base copy is skipped as well.
            if (this == model)
            {
                return;
            }

            base.Copy(model);

            // A source that is not a group still gets the base copy but leaves name, kind and
            // parent unchanged. Assigning Type here, as elsewhere, does not touch isDirty.
            if (model is GroupModel group)
            {
                name = group.name;
                Type = group.Type;
                parentId = group.ParentId;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The name property.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name != value)
                {
                    name = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// The ExplorerObject Type property.
        /// </summary>
        public ExplorerObjectTypes Type { get; set; }

        /// <summary>
        /// The ExplorerObject object type.
        /// </summary>
        /// <returns></returns>
        public Type GetObjectType()
        {
            // Only the seven listed kinds map to a class; any other kind, including schedules and
            // the old per-kind group types, throws NotImplementedException.
            switch (Type)
            {
                case ExplorerObjectTypes.hosts:
                    return typeof(HostModel);
                case ExplorerObjectTypes.templates:
                    return typeof(TemplateModel);
                case ExplorerObjectTypes.filters:
                    return typeof(FilterModel);
                case ExplorerObjectTypes.actions:
                    return typeof(ActionModel);
                case ExplorerObjectTypes.reports:
                    return typeof(ReportModel);
                case ExplorerObjectTypes.autoConfigs:
                    return typeof(AutoConfigModel);
                case ExplorerObjectTypes.dataProviders:
                    return typeof(DataProviderModel);
                default:
                    throw new NotImplementedException();
            }
        }

        public bool IsRoot
        {
            get
            {
                // Root status is derived from parentId alone, and 0 is the value the constructors
                // use when no parent is given.
                return parentId == 0;
            }
        }

        public uint ParentId
        {
            get
            {
                return parentId;
            }
            set
            {
                if (parentId != value)
                {
                    parentId = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The binary deserialization method.
        /// </summary>
        /// <param name="br"></param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // The version byte follows the base data, and values above 1 throw before any group
            // field is read.
            byte version = br.ReadByte();

            if (version < VERSION_0 || version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            name = br.ReadString();
            Type = (ExplorerObjectTypes)br.ReadByte();
            parentId = br.ReadUInt32();

            // We used to keep different group types for actions, filters, hosts, reports, schedules and templates.
            // Version 0 group types are converted to the type of the objects they hold.
            if (version == VERSION_0)
            {
                // Kinds not listed here are kept as read. For example, a version-0 group stored as
                // hostGroups loads as hosts and is written back as hosts under version 1.
                switch (Type)
                {
                    case ExplorerObjectTypes.actionGroups:
                        Type = ExplorerObjectTypes.actions;
                        break;
                    case ExplorerObjectTypes.filterGroups:
                        Type = ExplorerObjectTypes.filters;
                        break;
                    case ExplorerObjectTypes.hostGroups:
                        Type = ExplorerObjectTypes.hosts;
                        break;
                    case ExplorerObjectTypes.reportGroups:
                        Type = ExplorerObjectTypes.reports;
                        break;
                    case ExplorerObjectTypes.scheduleGroups:
                        Type = ExplorerObjectTypes.schedules;
                        break;
                    case ExplorerObjectTypes.templateGroups:
                        Type = ExplorerObjectTypes.templates;
                        break;
                }
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            // The field order must mirror SerializeIn: name, then the kind as a single byte, then
            // the parent id.
            bw.WriteString(name);
            bw.Write((byte)Type);
            bw.Write(parentId);
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return name;
        }

        #endregion
    }
}
