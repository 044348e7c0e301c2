/*
 * Wraps a group-assignment model as a tree node, taking its Id, Name and display Text from the
 * model and ordering nodes by the model's string form. The Name setter trims input and raises a
 * change notification only when the incoming value differs from the stored name. Derived classes
 * fix the concrete model type and can use Contains to match groups by Id.
 */
using System;

namespace ServerManagerLibrary
{
   public abstract class BaseGroupAssigmentViewModel<T> : TreeNodeViewModel where T: BaseGroupAssignmentModel
   {
      public T Model { get; set; }

      // We need this to so that super class of BaseGroupAssigmentViewModel can take typed argument
      public BaseGroupAssignmentModel BaseModel { get { return Model; } }

      /// <summary>
      /// Leaves Model null, so it must be assigned before Id, Name, Text or CompareTo are used.
      /// </summary>
      protected BaseGroupAssigmentViewModel(TreeNodeViewModel parent) : base(parent, false) { }
      protected BaseGroupAssigmentViewModel(TreeNodeViewModel parent, bool isLastNode) : base(parent, isLastNode) { }

      protected BaseGroupAssigmentViewModel(TreeNodeViewModel parent, T model, bool isLastNode) : base(parent, isLastNode)
      {
         Model = model;
      }

      public override uint Id { get { return Model.Id; } }

      public string Name
      {
         get
         {
            return Model.Name;
         }
         set
         {
            // Compares the untrimmed value, so setting " A" when the name is "A" still stores "A"
            // and notifies.
            if (Model.Name != value)
            {
               if (value != null) value = value.Trim();
               Model.Name = value;

               NotifyPropertyChanged("Name");
            }
         }
      }

      public override string Text
      {
         get
         {
            return Model.Name;
         }
      }

      /// <summary>
      /// Check if new groups contains previous group
      /// </summary>
      protected bool Contains(GroupModel[] newGroupModels, GroupModel previousGroupModel)
      {
         foreach (var newGroupModel in newGroupModels)
         {
            // Groups count as the same by Id alone, whatever their names.
            if (previousGroupModel.Id == newGroupModel.Id)
            {
               return true;
            }
         }

         return false;
      }

      public override int CompareTo(object obj)
      {
         BaseGroupAssigmentViewModel<T> bank = obj as BaseGroupAssigmentViewModel<T>;

         if (bank == null)
         {
            // This node sorts after null or any object of another type.
            return 1;
         }

         // Uses the culture-sensitive string.CompareTo on each model's ToString result.
         return Model.ToString().CompareTo(bank.Model.ToString());
      }
   }
}
