namespace ServerManagerLibrary
{
    /// <summary>
    /// This is the Action Model Class that holds all the information about a Action on the main page.
    /// It holds the ID, which must be unique.  It also holds the name, an optional description, and
    /// the Index.  It holds the Type, and the specific Type object.
    /// </summary>
    [System.Serializable]
    public class ActionModel : BaseGroupAssignmentModel
    {
        /// <summary>
        /// The type of Action this is.
        /// </summary>
        ActionTypes type;
        /// <summary>
        /// The current serialization version
        /// </summary>
        private const byte VERSION_0 = 0;
        /// <summary>
        /// [Setter/Getter] - This holds the type will be if there is a type
        /// set (type is not NONE)
        /// </summary>
        public BaseActionModel TypeModel { get; set; }


        /// <summary>
        /// The Default constructor for a Action, NONE type by default
        /// This is typically a Custom Action.
        /// </summary>
        public ActionModel() { }
        /// <summary>
        /// The constructor for a Action with a specific type
        /// </summary>
        /// <param name="type">The type to create action with</param>
        public ActionModel(ActionTypes type)
        {
            // This goes through the setter to build the type model; passing NONE matches the
            // default and builds nothing.
            Type = type;
        }
        /// <summary>
        /// The constructor for a Action from a BinaryReader (This is a deserializer).
        /// From reading a binary file.
        /// </summary>
        /// <param name="br">The reader</param>
        public ActionModel(System.IO.BinaryReader br) : base(br) { }
        /// <summary>
        /// Seed model constructor
        /// </summary>
        /// <param name="model">The model to seed from</param>
        public ActionModel(ActionModel model) : base(model, false) { }
        /// <summary>
        /// Seed model constructor copy toggle
        /// </summary>
        /// <param name="model">The model to seed from</param>
        /// <param name="copy">True to copy, false to seed</param>
        public ActionModel(ActionModel model, bool copy = false) : base(model, copy) { }

        // ==============================================================
        // ======== Major Model Specific Methods
        // ==============================================================
        /// <inheritdoc />
        public override void Copy(BaseModel baseModel)
        {
            // Copying onto itself is skipped.
            if (this == baseModel) return;
            base.Copy(baseModel);
            ActionModel model = baseModel as ActionModel;
            if (model != null)
            {
                // The field is set directly rather than through Type, so the setter does not build
                // a type model that is replaced on the next line.
                type = model.type;
                TypeModel = ActionFactory.Create(this, model);
            }
        }

        // ==============================================================
        // ======== Property Getters/Setters
        // ==============================================================
        /// <summary>
        /// [Getter/Setter] - The Type associated with the model.
        /// Changing this, will create or update the model.
        /// This setter will only change if the value is different
        /// </summary>
        public ActionTypes Type
        {
            get { return type; }
            set
            {
                if (type != value)
                {
                    // The type is stored before the factory is called with this model, so the new
                    // type is in place when the type model is built.
                    type = value;
                    // Look type up and load new type model if exists
                    TypeModel = ActionFactory.Create(this);
                }
            }
        }
        /// <summary>
        /// [Setter/Getter] - Gets or sets the server type as an id value
        /// </summary>
        public override int TypeId
        {
            // The type is narrowed to a byte, the same width it is written with during
            // serialization.
            get { return (byte)type; }
            set
            {
                // Check if different and change to the new value
                if (Type != (ActionTypes)value)
                {
                    Type = (ActionTypes)value;
                    // Only this path marks the model dirty; assigning Type directly swaps the type
                    // model without setting the flag.
                    isDirty = true;
                }
            }
        }
        /// <summary>
        /// [Setter/Getter] - This determines whether or not this is dirty.
        /// A model is dirty when it has changes not saved.
        /// This contains the type models dirty as well.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }
                // With no type model the action always reports dirty, so a model without one never
                // counts as fully saved.
                return TypeModel?.IsDirty ?? true;
            }
            set
            {
                // Clearing is passed through to the type model as well; setting true marks only
                // the base flag.
                base.IsDirty = value;
                if (!value && TypeModel != null) TypeModel.IsDirty = false;
            }
        }

        // ==============================================================
        // ======== Helper Functions
        // ==============================================================
        /// <summary>
        /// Generates a name based off the values for each part for the model
        /// </summary>
        /// <returns>Generated name</returns>
        public override string GenerateNameFromValues()
        {
            // Without a type model there are no values to build a name from, so the new-action
            // placeholder is returned.
            if (TypeModel == null)
            {
                return Resources.NEW_ACTION;
            }
            return TypeModel.GenerateNameFromValues();
        }
        // ================== SERIALIZATION METHODS ===================
        // ============================================================
        /// <inheritdoc />
        public override void SerializeIn(System.IO.BinaryReader br)
        {
            // Read in version for backwards compatibility
            base.SerializeIn(br);
            // The version byte follows the base data and comes before the type, mirroring
            // SerializeOut. Only version 0 is accepted; any other value throws.
            int version = br.ReadByte();
            switch (version)
            {
                case VERSION_0:
                    // Get Type
                    type = (ActionTypes)br.ReadByte();
                    // Create
                    TypeModel = ActionFactory.Create(this, br);
                    break;
                default:
                    throw new VersionException(this, version);
            }
        }
        /// <inheritdoc />
        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            // Write order must match SerializeIn: base data, version, type byte, then type data.
            // Type data is written only when a type model exists.
            base.SerializeOut(bw);
            // Write out the current version
            bw.Write(VERSION_0);
            // Put Type
            bw.Write((byte)Type);
            // Save type info if needed
            if (TypeModel != null) TypeModel.SerializeOut(bw);
        }
        // ============================================================
        // ============================================================

        // ================== VALIDATION METHODS ======================
        // ============================================================
        /// <inheritdoc />
        public override string this[string columnName]
        {
            get
            {
                // Only Name and TypeId are validated; any other column returns null, meaning no
                // error.
                if (columnName == "Name")
                {
                    return ValidateName();

                }
                if (columnName == "TypeId")
                {
                    return ValidateType();
                }
                return null;
            }
        }
        /// <summary>
        /// Validates the name and returns an error message if needed
        /// </summary>
        /// <returns>null or a message string</returns>
        public string ValidateName()
        {
            if (!IsNameValid())
            {
                return Resources.VALIDATION_ERROR_NAME;
            }
            return null;
        }
        /// <summary>
        /// Validates the type of model and
        /// returns any error message if needed.
        /// </summary>
        /// <returns>null or a message string</returns>
        public string ValidateType()
        {
            if(!IsTypeValid())
            {
                return Resources.VALIDATION_ERROR_TYPE;
            }
            return null;
        }
        /// <inheritdoc />
        public override bool IsTypeValid()
        {
            // NONE is the default for a new action, so an action fails validation until a type is
            // chosen.
            if (type == ActionTypes.NONE)
            {
                return false;
            }
            return true;
        }
        // ============================================================
        // ============================================================

        // ================== EQUAL METHODS============================
        // ============================================================
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Equal objects must also pass the base comparison, so hashing on the base alone stays
            // consistent with Equals.
            return base.Equals(obj) && IsEquivalent(obj);
        }
        /// <inheritdoc />
        public override bool IsEquivalent(object obj)
        {
            if (this == obj) return true;
            ActionModel model = obj as ActionModel;
            // object.Equals treats two null type models as equal, so two actions without type
            // models compare equivalent when their types match.
            return model != null &&
                   this.type == model.type &&
                   object.Equals(this.TypeModel, model.TypeModel);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        // ============================================================
        // ===========================================================

        // ================== CONVERSION METHODS======================
        // ============================================================
        /// <inheritdoc />
        public override string ToString()
        {
            // A new action shows the placeholder text instead of its stored name.
            if (IsNew)
            {
                return Resources.NEW_ACTION;
            }
            return name;
        }
        // ============================================================
        // ===========================================================
    }
}
