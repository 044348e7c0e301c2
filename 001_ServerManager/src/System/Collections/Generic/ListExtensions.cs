/*
 * Collapses the membership of one id, model or string across several selected models into a
 * tri-state answer. The result is true when every model contains it, false when none does, and
 * null when they disagree. The three GetBool overloads run the same loop and differ only in the
 * membership test. A null or empty list gives false.
 */
using System.Collections.Generic;

using ServerManagerLibrary;

namespace System.Collections.Generic
{
    public static class ListExtensions
    {
        public static bool? GetBool(this List<FkIdsModel> values, uint id)
        {
            bool selectFound = false;
            bool unselectFound = false;
            if (values == null || values.Count == 0)
            {
                return false;
            }

            // Starts at true, but every iteration overwrites it, so when the models agree it ends
            // as the last model's answer.
            bool? result = true;
            foreach (var value in values)
            {
                if (value.ContainsId(id))
                {
                    selectFound = true;
                    result = true;
                }
                else
                {
                    unselectFound = true;
                    result = false;
                }

                // Once both outcomes are seen the answer is fixed at null and the loop stops. For
                // example, with three models where only the second contains the id, the second
                // iteration sets null and exits.
                if (selectFound && unselectFound)
                {
                    result = null;
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// Uses ListModel&lt;T&gt;.Contains to test each model for the item.
        /// </summary>
        public static bool? GetBool<T>(this List<ListModel<T>> values, T item) where T : BaseModel
        {
            bool selectFound = false;
            bool unselectFound = false;
            if (values == null || values.Count == 0)
            {
                return false;
            }

            bool? result = true;
            foreach (var value in values)
            {
                if (value.Contains(item))
                {
                    selectFound = true;
                    result = true;
                }
                else
                {
                    unselectFound = true;
                    result = false;
                }

                if (selectFound && unselectFound)
                {
                    result = null;
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// String variant, where matching follows StringListModel.Contains.
        /// </summary>
        public static bool? GetBool(this List<StringListModel> values, string item)
        {
            bool selectFound = false;
            bool unselectFound = false;
            if (values == null || values.Count == 0)
            {
                return false;
            }

            bool? result = true;
            foreach (var value in values)
            {
                if (value.Contains(item))
                {
                    selectFound = true;
                    result = true;
                }
                else
                {
                    unselectFound = true;
                    result = false;
                }

                if (selectFound && unselectFound)
                {
                    result = null;
                    break;
                }
            }

            return result;
        }
    }
}
