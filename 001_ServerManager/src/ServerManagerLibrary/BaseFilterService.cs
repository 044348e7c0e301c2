/*
 * Decides whether an entry of type T passes one configured filter. The constructor reads the
 * filter's sub-type and keeps either a simple include/exclude model or a complex group tree, and
 * IsMatch(T) sends each entry to whichever one was kept. Complex groups are walked child by child,
 * using each child's Logical connector, and nested groups are walked by recursion. Leaf criteria
 * go to the abstract and virtual IsMatch overloads that derived classes supply. Those overloads
 * can use the protected helpers here, which compare strings, flags, days, times of day, column
 * values and numeric lists or ranges according to the criterion's Operand.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    /// <summary>
    /// M is the criterion type that a derived class tests directly through the abstract IsMatch(M,
    /// T), and T is the entry type. One instance wraps one FilterModel. Through IFilterService,
    /// IsMatch(object) is the entry point, and any object that is not a T is rejected before any
    /// criterion runs.
    /// </summary>
    public abstract class BaseFilterService<M, T> : IFilterService where M : BaseFilterCriteriaModel
    {
        /// <summary>
        /// The full filter definition. It is kept for FilterId and for use by derived classes, and
        /// it is read only through its TypeModel at construction.
        /// </summary>
        protected FilterModel model;
        /// <summary>
        /// Set only when the filter's sub-type is Simple. When it is non-null, IsMatch(T) applies
        /// include/exclude rules instead of a criteria group.
        /// </summary>
        protected BaseSimpleFilterModel<M> simpleFilterModel;
        /// <summary>
        /// Set only for the Complex sub-type, and only in the constructor because it is readonly.
        /// The constructor's switch assigns at most one of this field and simpleFilterModel.
        /// </summary>
        readonly BaseComplexFilterModel complexFilterModel;
        /// <summary>
        /// Tests one criterion of type M against one entry. The generic IsMatch&lt;S&gt; reaches
        /// this when a criterion can be cast to M, which includes every include and exclude of a
        /// simple filter whose criteria are M.
        /// </summary>
        public abstract bool IsMatch(M m, T e);

        public BaseFilterService(FilterModel model)
        {
            this.model = model;
            // When TypeModel is not a BaseSubTypeFilterModel, neither sub-model is set, and
            // IsMatch(T) then returns false for every entry.
            BaseSubTypeFilterModel btfm = model.TypeModel as BaseSubTypeFilterModel;
            if (btfm != null)
            {
                switch (btfm.Type)
                {
                    case FilterSubTypes.Simple:
                        // Casting through object lets the non-generic TypeModel be converted to
                        // the generic BaseSimpleFilterModel<M>. If the stored model has another
                        // type, the constructor throws InvalidCastException, so a filter built for
                        // the wrong M fails at creation, not at match time.
                        simpleFilterModel = (BaseSimpleFilterModel<M>)(object)btfm.TypeModel;
                        break;
                    case FilterSubTypes.Complex:
                        // The same cast through object is used here. A TypeModel that is not a
                        // BaseComplexFilterModel throws at construction.
                        complexFilterModel = (BaseComplexFilterModel)(object)btfm.TypeModel;
                        break;
                    case FilterSubTypes.CSharp:
                        // Filters of the CSharp sub-type cannot be built by this class:
                        // construction throws instead of producing a filter that matches nothing.
                        throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Read through to the model on every access, so the value follows any later change to
        /// model.Id.
        /// </summary>
        public uint FilterId { get { return model.Id; } }

        /// <summary>
        /// Non-generic entry for callers that hold entries as object. Null and entries of any other
        /// type return false, because 'e is T' is false for both, so no criterion ever sees them.
        /// </summary>
        public bool IsMatch(object e)
        {
            if (e is T)
            {
                T entry = (T)e;
                return IsMatch(entry);
            }
            return false;
        }

        /// <summary>
        /// The simple model is checked first, but the constructor sets only one of the two. With
        /// neither set, for example an unrecognised TypeModel, every entry is rejected.
        /// </summary>
        public bool IsMatch(T e)
        {
            if (simpleFilterModel != null)
            {
                return IsMatch(simpleFilterModel, e);
            }
            if (complexFilterModel != null)
            {
                // Complex filters are judged entirely by their root Group. Nested groups are
                // reached by recursion inside the group walker.
                return IsMatch(complexFilterModel.Group, e);
            }
            return false;
        }

        /// <summary>
        /// Leaf test for a Criteria child of a complex group. It returns false unless a derived
        /// class overrides it, so without an override every Criteria child counts as a failed test
        /// in the group walker.
        /// </summary>
        public virtual bool IsMatch(Criteria c, T e)
        {
            return false;
        }

        /// <summary>
        /// Leaf test for a GenericComplexCriteria child. As with Criteria, it is false unless
        /// overridden. Overrides usually pick one of the typed IsMatch(GenericComplexCriteria, ...)
        /// helpers below.
        /// </summary>
        public virtual bool IsMatch(GenericComplexCriteria c, T e)
        {
            return false;
        }

        /// <summary>
        /// Dispatches on the runtime type of a value whose static type is only S. An M goes to the
        /// abstract leaf test, a BaseCriteriaGroup goes to the group walker, and anything else,
        /// including null, is a non-match. The order matters if a type is both an M and a group,
        /// because the M test wins.
        /// </summary>
        public virtual bool IsMatch<S>(S sc, T e)
        {
            var m = sc as M;
            if (m != null)
            {
                return IsMatch(m, e);
            }

            BaseCriteriaGroup bg = sc as BaseCriteriaGroup;
            if (bg != null)
            {
                return IsMatch(bg, e);
            }
            return false;
        }

        /// <summary>
        /// An entry passes when some include matches and no exclude matches. If there are no
        /// includes, it passes when no exclude matches. Example: includes [A, B], excludes [X]. A
        /// fails, B matches and X fails, so the result is true. If X also matched, the result would
        /// be false, and with includes present but none matching it is false.
        /// </summary>
        protected bool IsMatch<S>(BaseSimpleFilterModel<S> c, T e) where S : BaseFilterCriteriaModel
        {
            var includes = c.IncludeCriteria;
            var excludes = c.ExcludeCriteria;

            foreach (var i in includes)
            {
                // Each include is initialized right before its own test, so includes later in the
                // list are not touched if an earlier one already decided the result.
                i.InitializeRegExVariables();
                if (IsMatch(i, e))
                {
                    // Excludes are consulted only once an include has matched. The first exclude
                    // that matches vetoes the entry, and the remaining includes are never tried,
                    // because one passing include is enough.
                    foreach (var j in excludes)
                    {
                        if (IsMatch(j, e))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            // Includes exist but none of them matched, so the excludes are irrelevant and the
            // entry is rejected.
            if (includes.Count > 0)
            {
                return false;
            }

            // Reached only with an empty include list. Every entry then passes unless an exclude
            // matches it.
            foreach (var i in excludes)
            {
                i.InitializeRegExVariables();
                if (IsMatch(i, e))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks a group's children left to right. A child's Logical is the connector that joins it
        /// to the child before it, so each result is read together with the connector of the next
        /// child. Group.Not flips the group's final answer. Example with children A, B(OR), C(AND)
        /// and Not false: if A matches, the result is true at once because B's connector is OR. If
        /// A fails and B matches, C's result decides.
        /// </summary>
        protected bool IsMatch(BaseCriteriaGroup group, T e)
        {
            var subs = group.Children;
            // A group with no children is treated as satisfied, so it yields true, or false when
            // Not is set.
            if (subs == null || subs.Count <= 0)
            {
                return !group.Not;
            }

            // The index can also advance inside the body, because of the i++ skip, so the loop may
            // visit fewer children than Count. Every look-ahead at subs[i + 1] happens only after
            // the 'last child' check, which keeps it in range.
            for (int i = 0; i < subs.Count; i++)
            {
                var c = subs[i];
                // Nested groups are evaluated recursively, and their own Not is applied inside
                // that call before the result comes back here.
                CriteriaGroup cg = c as CriteriaGroup;
                if (cg != null)
                {
                    if (IsMatch(cg, e))
                    {
                        // A passing child followed by an OR connector settles the whole group as a
                        // match, so the remaining children are not evaluated.
                        if (subs.Count > i + 1 && (subs[i + 1].Logical == "OR"))
                        {
                            return !group.Not;
                        }
                        else
                        {
                            // A passing child followed by an AND connector, or with no child after
                            // it, keeps going, so the following children must also hold.
                            continue;
                        }
                    }
                    else
                    {
                        // A failing last child leaves nothing that could rescue the group, so the
                        // group fails, and Not inverts that.
                        if (subs.Count == i + 1)
                        {
                            return group.Not;
                        }
                        BaseCriteriaGroup bcg = cg as BaseCriteriaGroup;
                        // If the failed child is a group not marked IsEndOfGroup, and the child
                        // two positions ahead starts an OR alternative, the next child is skipped.
                        // The i++ plus the loop's own increment lands on that OR child. Example:
                        // children G, D(AND), E(OR) with G failing: D is skipped and evaluation
                        // resumes at E.
                        if (bcg != null && !bcg.IsEndOfGroup && subs.Count > i + 2 && subs[i + 2].Logical == "OR")
                        {
                            i++;
                            continue;
                        }
                        // A failure followed by an OR connector is not final, because the next
                        // alternative may still satisfy the group.
                        if (subs[i + 1].Logical == "OR")
                        {
                            continue;
                        }
                        // A failure followed by an AND connector ends the group as a non-match,
                        // and later OR children are not consulted.
                        return group.Not;
                    }
                }
                else
                {
                    // Criteria leaves follow the same pass and fail rules as nested groups. Their
                    // test comes from the virtual IsMatch(Criteria, T).
                    Criteria co = c as Criteria;
                    if (co != null)
                    {
                        if (IsMatch(co, e))
                        {
                            if (subs.Count > i + 1 && (subs[i + 1].Logical == "OR"))
                            {
                                return !group.Not;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (subs.Count == i + 1)
                            {
                                return group.Not;
                            }
                            // The skip rule applies here only when this Criteria object is also a
                            // BaseCriteriaGroup. Otherwise bcg is null and only the next child's
                            // connector matters.
                            BaseCriteriaGroup bcg = c as BaseCriteriaGroup;
                            if (bcg != null && !bcg.IsEndOfGroup && subs.Count > i + 2 && subs[i + 2].Logical == "OR")
                            {
                                i++;
                                continue;
                            }
                            if (subs[i + 1].Logical == "OR")
                            {
                                continue;
                            }
                            return group.Not;
                        }
                    }
                    else
                    {
                        // GenericComplexCriteria leaves follow the same rules. Their result comes
                        // from the virtual IsMatch(GenericComplexCriteria, T).
                        GenericComplexCriteria gcc = c as GenericComplexCriteria;
                        if (gcc != null)
                        {
                            if (IsMatch(gcc, e))
                            {
                                if (subs.Count > i + 1 && (subs[i + 1].Logical == "OR"))
                                {
                                    return !group.Not;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (subs.Count == i + 1)
                                {
                                    return group.Not;
                                }
                                BaseCriteriaGroup bcg = c as BaseCriteriaGroup;
                                if (bcg != null && !bcg.IsEndOfGroup && subs.Count > i + 2 && subs[i + 2].Logical == "OR")
                                {
                                    i++;
                                    continue;
                                }
                                if (subs[i + 1].Logical == "OR")
                                {
                                    continue;
                                }
                                return group.Not;
                            }
                        }
                        else
                        {
                            // A child of any other type is never tested. It is handled exactly
                            // like a failed test, so it can still be rescued by a following OR
                            // child.
                            if (subs.Count == i + 1)
                            {
                                return group.Not;
                            }
                            BaseCriteriaGroup bcg = c as BaseCriteriaGroup;
                            if (bcg != null && !bcg.IsEndOfGroup && subs.Count > i + 2 && subs[i + 2].Logical == "OR")
                            {
                                i++;
                                continue;
                            }
                            if (subs[i + 1].Logical == "OR")
                            {
                                continue;
                            }
                            return group.Not;
                        }
                    }
                }

            }

            // Reached only when the loop ends without returning early. That happens only when the
            // last child visited passed, because a failing last child returns inside the loop.
            return !group.Not;
        }

        /// <summary>
        /// Tests a Criteria against the common BaseEntry fields by CriteriaType. Message and Notes
        /// go through MatchString, so null text never matches. Any other CriteriaType returns false
        /// here, leaving it to other code.
        /// </summary>
        protected bool IsMatchEx(Criteria c, BaseEntry e)
        {
            switch (c.CriteriaType)
            {
                case CriteriaType.Message:
                    return MatchString(c, e.Message);
                case CriteriaType.TimeOfDay:
                    return MatchTimeOfDay(c, e.DateTime);
                case CriteriaType.DayOfWeek:
                    return MatchDayOfWeek(c, e.DateTime);
                case CriteriaType.Flag:
                    return MatchFlag(c, e.Flag);
                case CriteriaType.Notes:
                    return MatchString(c, e.Notes);
            }
            return false;
        }

        /// <summary>
        /// Boolean leaf comparison for GenericComplexCriteria. Only '=' and '!=' are understood,
        /// and any other operand yields false whatever the value.
        /// </summary>
        protected bool IsMatch(GenericComplexCriteria c, bool v)
        {
            string o = c.Operand;
            if (o == "=")
            {
                return v == c.BoolValue;
            }
            else if (o == "!=")
            {
                return v != c.BoolValue;
            }
            return false;
        }

        /// <summary>
        /// Compares entry text v with target t according to MatchCase, UseRegEx and Operand.
        /// CONTAINS and DOES_NOT_CONTAIN search inside v. Any other operand compares whole values,
        /// where '=' requires equality or a regex match and everything else requires the opposite.
        /// Example: v "Disk full", t "disk", CONTAINS, MatchCase false: the lower-cased search
        /// finds it, so the result is true. With MatchCase true it fails.
        /// </summary>
        protected bool MatchString(Criteria c, string v, string t = null)
        {
            // An entry with no text fails every string test, including DOES_NOT_CONTAIN and '!='.
            if (v == null)
            {
                return false;
            }

            bool matchCase = c.MatchCase;
            bool regularExpression = c.UseRegEx;
            string o = c.Operand;

            // Callers such as MatchKvps pass an explicit target. Only when none is given is the
            // criterion's own Value resolved.
            if (t == null)
            {
                // c.Value is first looked up in KeyValueDictionary. A non-empty result replaces it
                // as the target; otherwise Value is used literally.
                string k = KeyValueDictionary.Get(c.Value);
                if (!String.IsNullOrEmpty(k))
                {
                    t = k;
                }
                else
                {
                    t = c.Value;
                }
            }

            if (matchCase)
            {
                // Containment operands. Each branch below returns false only when the outcome
                // contradicts the operand. Otherwise control falls through to the final true.
                if (o == BaseCriteria.CONTAINS || o == BaseCriteria.DOES_NOT_CONTAIN)
                {
                    if (regularExpression)
                    {
                        // Regex.IsMatch searches anywhere in v, so the pattern needs no wildcards
                        // to act as 'contains'. A target that is not a valid pattern makes Regex
                        // throw.
                        if (!Regex.IsMatch(v, t))
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // A match satisfies CONTAINS, so nothing is returned here and control
                            // falls to the final true. For DOES_NOT_CONTAIN the match is a
                            // failure.
                            if (o == BaseCriteria.CONTAINS)
                            {
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // IndexOf returns -1 only when t does not occur in v. That result fails
                        // CONTAINS and satisfies DOES_NOT_CONTAIN.
                        if (v.IndexOf(t) == -1)
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // Regex with a non-containment operand: '=' needs the pattern to be found, and
                    // any other operand, '!=' or otherwise, needs it not to be found.
                    if (regularExpression)
                    {
                        if (!Regex.IsMatch(v, t))
                        {
                            if (o == "=")
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o != "=")
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Exact comparison: '=' means equal. Every other operand, not only '!=',
                        // is treated as not equal.
                        if (o == "=")
                        {
                            return v == t;
                        }
                        else
                        {
                            return v != t;
                        }
                    }
                }
            }
            else
            {
                // Case-insensitive half. It repeats the rules above but ignores case, using
                // RegexOptions.IgnoreCase, lower-cased strings or String.Compare with ignoreCase.
                if (o == BaseCriteria.CONTAINS || o == BaseCriteria.DOES_NOT_CONTAIN)
                {
                    if (regularExpression)
                    {
                        if (!Regex.IsMatch(v, t, RegexOptions.IgnoreCase))
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Both sides are lower-cased before searching, so 'ERROR' contains 'err'.
                        if (v.ToLower().IndexOf(t.ToLower()) == -1)
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    if (regularExpression)
                    {
                        if (!Regex.IsMatch(v, t, RegexOptions.IgnoreCase))
                        {
                            if (o == "=")
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o != "=")
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (o == "=")
                        {
                            // String.Compare with ignoreCase true returns 0 for strings that
                            // differ only in case, for example 'Server' and 'SERVER'.
                            return String.Compare(v, t, true) == 0;
                        }
                        else
                        {
                            return String.Compare(v, t, true) != 0;
                        }
                    }
                }
            }


            // Reached when no branch rejected the value, for example a CONTAINS search that found
            // the target.
            return true;
        }

        /// <summary>
        /// Applies only to TableDefinedProperty and CSharp criteria, whose target is
        /// GenericPropertyModel.Value. That target must be a boxed bool, and only '=' and '!=' are
        /// understood. Any other combination returns false.
        /// </summary>
        protected bool MatchBool(Criteria c, bool v)
        {
            bool b;
            CriteriaType ct = c.CriteriaType;
            if (ct == CriteriaType.TableDefinedProperty || ct == CriteriaType.CSharp)
            {
                object o = c.GenericPropertyModel.Value;
                if (o is bool)
                {
                    b = (bool)o;
                    if (c.Operand == "=")
                    {
                        return b == v;
                    }
                    else if (c.Operand == "!=")
                    {
                        return b != v;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Maps the criterion's CriteriaFlag in IntValue to the entry's FlagTypes: Flagged to
        /// Priority, FlagComplete to PriorityComplete, NotFlagged to None. '!=' inverts each test.
        /// An unknown operand or flag value falls through to true.
        /// </summary>
        protected bool MatchFlag(Criteria c, FlagTypes entryFlag)
        {
            if (c.Operand == "=")
            {
                switch ((CriteriaFlag)c.IntValue)
                {
                    case CriteriaFlag.Flagged:
                        {
                            return entryFlag == FlagTypes.Priority;
                        }
                    case CriteriaFlag.FlagComplete:
                        {
                            return entryFlag == FlagTypes.PriorityComplete;
                        }
                    case CriteriaFlag.NotFlagged:
                        {
                            return entryFlag == FlagTypes.None;
                        }
                }
            }
            else if (c.Operand == "!=")
            {
                switch ((CriteriaFlag)c.IntValue)
                {
                    case CriteriaFlag.Flagged:
                        {
                            return entryFlag != FlagTypes.Priority;
                        }
                    case CriteriaFlag.FlagComplete:
                        {
                            return entryFlag != FlagTypes.PriorityComplete;
                        }
                    case CriteriaFlag.NotFlagged:
                        {
                            return entryFlag != FlagTypes.None;
                        }
                }
            }
            return true;
        }

        /// <summary>
        /// Byte comparison with two modes. Property criteria compare against a single boxed byte
        /// target with any relational operator. All other criteria test membership in ByteValues.
        /// </summary>
        protected bool MatchByte(Criteria c, byte v)
        {
            switch (c.CriteriaType)
            {
                case CriteriaType.TableDefinedProperty:
                case CriteriaType.CSharp:
                    {
                        object o = c.GenericPropertyModel.Value;
                        if (o is byte)
                        {
                            // The byte target and value are widened to Int32 so the full set of
                            // relational operands from MatchInt32 applies. A target boxed as any
                            // type other than byte returns false first.
                            return MatchInt32(c, (byte)o, v);
                        }
                        return false;
                    }
                default:
                    {
                        if (c.Operand == "=")
                        {
                            // '=' passes when the entry's byte is one of the ByteValues, and '!='
                            // when it is none of them. Other operands are false.
                            return c.ByteValues.Contains(v);
                        }
                        else if (c.Operand == "!=")
                        {
                            return !c.ByteValues.Contains(v);
                        }
                        return false;
                    }
            }
        }

        /// <summary>
        /// These numeric helpers all read as 'entry operand target'. Example: t 10, v 12 and
        /// '&gt;=' gives true, and '&lt;' gives false. An operand outside the six recognised ones
        /// yields false.
        /// </summary>
        protected bool MatchInt16(Criteria c, Int16 t, Int16 v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;

        }

        protected bool MatchUInt16(Criteria c, UInt16 t, UInt16 v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;

        }

        protected bool MatchInt32(Criteria c, Int32 t, Int32 v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;
        }

        protected bool MatchUInt32(Criteria c, UInt32 t, UInt32 v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;

        }

        protected bool MatchInt64(Criteria c, Int64 t, Int64 v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;
        }

        protected bool MatchUInt64(Criteria c, UInt64 t, UInt64 v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;

        }

        /// <summary>
        /// Standard float comparison: if either side is NaN, every operand except '!=' is false.
        /// </summary>
        protected bool MatchFloat(Criteria c, Single t, Single v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;

        }

        /// <summary>
        /// Same NaN behaviour as MatchFloat: a NaN value fails everything except '!='.
        /// </summary>
        protected bool MatchDouble(Criteria c, Double t, Double v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;
        }

        protected bool MatchDecimal(Criteria c, decimal t, decimal v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;
        }

        /// <summary>
        /// DateTime comparisons use ticks only and ignore Kind, so a local time and a UTC time with
        /// the same clock reading compare equal.
        /// </summary>
        protected bool MatchDateTime(Criteria c, DateTime t, DateTime v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;

        }

        protected bool MatchTimeSpan(Criteria c, TimeSpan t, TimeSpan v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v == t;
                case "!=":
                    return v != t;
                case "<=":
                    return v <= t;
                case ">=":
                    return v >= t;
                case "<":
                    return v < t;
                case ">":
                    return v > t;
            }

            return false;

        }

        /// <summary>
        /// Compares an entry's time against a clock time placed on the entry's own date, so the day
        /// part never affects the result. Example: entry 14:30:00 against '&gt;= 09:00:00' is true
        /// on any date.
        /// </summary>
        protected bool MatchTimeOfDay(Criteria c, DateTime v)
        {
            string o = c.Operand;
            // c.Value must hold two-digit hours, minutes and seconds at positions 0, 3 and 6, as
            // in '09:15:00'. A shorter string makes Substring throw, and non-digits make Convert
            // throw.
            DateTime t = new DateTime(v.Year, v.Month, v.Day,
                                         Convert.ToInt32(c.Value.Substring(0, 2)),
                                         Convert.ToInt32(c.Value.Substring(3, 2)),
                                         Convert.ToInt32(c.Value.Substring(6, 2)));
            // Midnight with a '<' or '<=' operand means the end of the day, not its start. The
            // target moves to the next midnight, so '<= 00:00:00' accepts every time, and an entry
            // at 23:30 passes.
            if (c.Value == "00:00:00")
            {
                if (o.Contains("<"))
                {
                    t = t.AddDays(1);
                }
            }

            switch (o)
            {
                case "=":
                    return v.Ticks == t.Ticks;
                case "!=":
                    return v.Ticks != t.Ticks;
                case "<=":
                    return v.Ticks <= t.Ticks;
                case ">=":
                    return v.Ticks >= t.Ticks;
                case "<":
                    return v.Ticks < t.Ticks;
                case ">":
                    return v.Ticks > t.Ticks;
            }

            return false;
        }

        /// <summary>
        /// Only '=' and '!=' are meaningful for days. '!=' negates the set test, and any other
        /// operand is false.
        /// </summary>
        protected bool MatchDayOfWeek(Criteria c, DateTime v)
        {
            if (c.Operand == "=")
            {
                return MatchDayOfWeek(c, v.DayOfWeek);
            }
            else if (c.Operand == "!=")
            {
                return !MatchDayOfWeek(c, v.DayOfWeek);
            }
            return false;
        }

        /// <summary>
        /// IntValue holds a DaysOfWeek flag set. The entry's System.DayOfWeek is translated to the
        /// matching single flag and tested for membership in that set.
        /// </summary>
        protected bool MatchDayOfWeek(Criteria c, DayOfWeek v)
        {
            DaysOfWeek t = (DaysOfWeek)c.IntValue;

            // An empty day set selects nothing, so no entry matches. Under '!=' the caller negates
            // this to true.
            if ((byte)t == 0)
            {
                return false;
            }

            DaysOfWeek x = DaysOfWeek.None;
            switch (v)
            {
                case DayOfWeek.Saturday:
                    x = DaysOfWeek.Saturday;
                    break;
                case DayOfWeek.Sunday:
                    x = DaysOfWeek.Sunday;
                    break;
                case DayOfWeek.Monday:
                    x = DaysOfWeek.Monday;
                    break;
                case DayOfWeek.Tuesday:
                    x = DaysOfWeek.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    x = DaysOfWeek.Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    x = DaysOfWeek.Thursday;
                    break;
                case DayOfWeek.Friday:
                    x = DaysOfWeek.Friday;
                    break;
            }

            // The entry's flag must be fully contained in the set. Example: a set of Saturday and
            // Sunday with an entry on Sunday gives a masked value of Sunday, so the result is
            // true.
            return ((t & x) == x);
        }

        /// <summary>
        /// Parses the message into groups of name/value pairs and compares the value found under
        /// GenericPropertyModel's Group and Name. A missing model, group or name gives false, not a
        /// string comparison.
        /// </summary>
        protected bool MatchGroupKvps(Criteria c, string message)
        {
            GenericPropertyModel gpm = c.GenericPropertyModel;
            if (gpm == null)
            {
                return false;
            }

            GroupKeyValuePairMessageModel gkvp = new GroupKeyValuePairMessageModel(message);
            if (String.IsNullOrEmpty(gpm.Group))
            {
                // An empty group name is replaced on the criterion's model itself, so the
                // substitution persists for later calls with this criterion.
                gpm.Group = Resources.NONE;
            }
            if (gkvp.Values.ContainsKey(gpm.Group))
            {
                var d = gkvp.Values[gpm.Group];
                if (d.ContainsKey(gpm.Name))
                {
                    string v = d[gpm.Name];
                    // The target is the property value as a string. If it is not a string,
                    // MatchString falls back to resolving c.Value.
                    return MatchString(c, v, gpm.Value as string);
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the column named by the criterion's property model and compares it with the value
        /// type the property declares. Each data type uses its own helper, with the criterion value
        /// as target and the column value as entry.
        /// </summary>
        protected bool MatchKvps(Criteria c, Dictionary<string, ColumnValueModel> kvps)
        {
            if (kvps == null)
            {
                return false;
            }

            GenericPropertyModel gpm = c.GenericPropertyModel;
            if (gpm == null)
            {
                return false;
            }

            // A missing column counts as matching when the criterion is a string property whose
            // value is null or empty. Absence is treated like an empty string in this case.
            if (!kvps.ContainsKey(gpm.Name) && gpm.DataType == DataTableDataTypes.String && String.IsNullOrEmpty(gpm.StringValue))
            {
                return true;
            }

            // Keys in the dictionary are unique, so this scan compares at most one column. When no
            // column has the name, the result is false.
            foreach (var kvp in kvps)
            {
                if (gpm.Name == kvp.Key)
                {
                    ColumnValueModel cvm = kvp.Value;
                    // A column whose stored data type differs from the property's type is never
                    // compared, so the result is false.
                    if (cvm.DataType == gpm.DataType)
                    {
                        switch (gpm.DataType)
                        {
                            case DataTableDataTypes.String:
                                // The property's own string is passed as the target, so the
                                // KeyValueDictionary lookup in MatchString is used only when that
                                // value is null.
                                if (MatchString(c, (string)cvm.Value, (string)gpm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.Bool:
                                // MatchBool passes only for TableDefinedProperty or CSharp
                                // criteria, so other criterion types give false even when the
                                // values are equal.
                                if (cvm.Value is bool)
                                {
                                    bool b = (bool)cvm.Value;
                                    if (MatchBool(c, b))
                                    {
                                        return true;
                                    }
                                }
                                break;
                            case DataTableDataTypes.Byte:
                            // Enum columns are compared as their byte value.
                            case DataTableDataTypes.Enum:
                                if (cvm.Value is byte)
                                {
                                    byte b = (byte)cvm.Value;
                                    if (MatchByte(c, b))
                                    {
                                        return true;
                                    }
                                }
                                break;
                            case DataTableDataTypes.Int16:
                                // Unboxing needs the exact boxed type: both values must be boxed
                                // Int16, or an InvalidCastException is thrown. The same holds for
                                // each case below.
                                if (MatchInt16(c, (Int16)gpm.Value, (Int16)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.UInt16:
                                if (MatchUInt16(c, (UInt16)gpm.Value, (UInt16)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.Int32:
                            // Both hex-displayed 16-bit and 32-bit columns are expected to be
                            // boxed as Int32.
                            case DataTableDataTypes.HexInt16:
                            case DataTableDataTypes.HexInt32:
                                if (MatchInt32(c, (Int32)gpm.Value, (Int32)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.UInt32:
                                if (MatchUInt32(c, (UInt32)gpm.Value, (UInt32)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.Int64:
                                if (MatchInt64(c, (Int64)gpm.Value, (Int64)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.UInt64:
                            // Hex-displayed 64-bit columns are expected to be boxed as UInt64,
                            // like plain UInt64 columns.
                            case DataTableDataTypes.HexInt64:
                                if (MatchUInt64(c, (UInt64)gpm.Value, (UInt64)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.Single:
                                if (MatchFloat(c, (Single)gpm.Value, (Single)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.Double:
                                if (MatchDouble(c, (Double)gpm.Value, (Double)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.Decimal:
                                if (MatchDecimal(c, (decimal)gpm.Value, (decimal)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.DateTime:
                                if (MatchDateTime(c, (DateTime)gpm.Value, (DateTime)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                            case DataTableDataTypes.TimeSpan:
                                if (MatchTimeSpan(c, (TimeSpan)gpm.Value, (TimeSpan)cvm.Value))
                                {
                                    return true;
                                }
                                break;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same operand rules as MatchString, but the target comes from the KeyValueDictionary
        /// lookup of c.StringValue, or c.StringValue itself when there is no entry, and
        /// case-insensitive equality lower-cases both sides.
        /// </summary>
        protected bool IsMatch(GenericComplexCriteria c, string v)
        {
            // A non-null dictionary entry replaces StringValue as the target, whatever its
            // contents.
            string t = KeyValueDictionary.Get(c.StringValue) ?? c.StringValue;
            string o = c.Operand;

            if (c.MatchCase)
            {
                if (o == BaseCriteria.CONTAINS || o == BaseCriteria.DOES_NOT_CONTAIN)
                {
                    // Containment with a regular expression: CONTAINS fails when the pattern is
                    // absent, DOES_NOT_CONTAIN fails when it is present, and all other cases fall
                    // through to true.
                    if (c.UseRegEx)
                    {
                        if (!Regex.IsMatch(v, t))
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (v.IndexOf(t) == -1)
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // Whole-value regex test: '=' needs the pattern found, and every other operand
                    // needs it absent.
                    if (c.UseRegEx)
                    {
                        if (!Regex.IsMatch(v, t))
                        {
                            if (o == "=")
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o != "=")
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Exact case-sensitive comparison. Every operand other than '=' is treated
                        // as inequality.
                        if (o == "=")
                        {
                            return v == t;
                        }
                        else
                        {
                            return v != t;
                        }
                    }
                }
            }
            else
            {
                if (o == BaseCriteria.CONTAINS || o == BaseCriteria.DOES_NOT_CONTAIN)
                {
                    if (c.UseRegEx)
                    {
                        if (!Regex.IsMatch(v, t, RegexOptions.IgnoreCase))
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Lower-casing both sides makes the containment search case-insensitive.
                        if (v.ToLower().IndexOf(t.ToLower()) == -1)
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o == BaseCriteria.CONTAINS)
                            {
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    if (c.UseRegEx)
                    {
                        if (!Regex.IsMatch(v, t, RegexOptions.IgnoreCase))
                        {
                            if (o == "=")
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (o != "=")
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (o == "=")
                        {
                            // Unlike MatchString, case-insensitive equality here compares
                            // lower-cased copies, not String.Compare with ignoreCase.
                            return v.ToLower() == t.ToLower();
                        }
                        else
                        {
                            return v.ToLower() != t.ToLower();
                        }
                    }
                }
            }


            return true;
        }

        /// <summary>
        /// Compares an integer with a list of numbers and 'low-high' ranges. The list is taken from
        /// KeyValueDictionary under StringValue, or is just IntValue. Relational operands compare
        /// against the list's overall lowest or highest bound. '=' tests membership in the list,
        /// and '!=' its absence.
        /// </summary>
        protected bool IsMatch(GenericComplexCriteria c, int v)
        {
            string o = c.Operand;
            string k = KeyValueDictionary.Get(c.StringValue);
            // A dictionary entry is split on commas into items such as '5' or '10-20'.
            string[] a = k == null ? new[] { c.IntValue.ToString() } : k.Split(',');

            // For relational operands the whole list collapses to one bound. Example: '5,10-20'
            // gives min 5 and max 20, so '<' means v < 5 and '>' means v > 20.
            if (o == "<" || o == "<=" || o == ">" || o == ">=")
            {
                int min = 0;
                int max = 0;
                bool seen = false;
                foreach (string n in a)
                {
                    string[] m = n.Split('-');
                    if (m.Length == 2)
                    {
                        // Items that fail to parse are skipped by the empty catch, so one bad item
                        // does not stop the others from counting.
                        try
                        {
                            int x = Convert.ToInt32(m[0].Trim());
                            int y = Convert.ToInt32(m[1].Trim());
                            // A reversed range such as '20-10' is swapped so that x is always the
                            // low end.
                            if (x > y)
                            {
                                int i = y;
                                y = x;
                                x = i;
                            }
                            // 'seen' makes the first parsed item set min and max directly.
                            // Starting from 0 would wrongly pull the bounds toward zero.
                            if (!seen)
                            {
                                min = x;
                            }
                            else
                            {
                                min = Math.Min(x, min);
                            }
                            if (!seen)
                            {
                                max = y;
                                seen = true;
                            }
                            else
                            {
                                max = Math.Max(y, max);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            int x = Convert.ToInt32(n);
                            if (!seen)
                            {
                                min = x;
                            }
                            else
                            {
                                min = Math.Min(x, min);
                            }
                            if (!seen)
                            {
                                max = x;
                                seen = true;
                            }
                            else
                            {
                                max = Math.Max(x, max);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // A single value, or a list whose bounds coincide, is compared directly. If no
                // item parsed, both bounds are still 0, so the comparison is against 0.
                if (min == max)
                {
                    return IsMatch(c, min, v);
                }
                else
                {
                    if (o == "<" || o == "<=")
                    {
                        return IsMatch(c, min, v);
                    }
                    else if (o == ">" || o == ">=")
                    {
                        return IsMatch(c, max, v);
                    }
                }
            }

            // Membership test for '=', '!=' and any other non-relational operand. Example: list
            // '5,10-20' with v 12 falls inside 10-20, so b is true.
            bool b = false;
            foreach (string n in a)
            {
                string[] m = n.Split('-');
                if (m.Length == 2)
                {
                    try
                    {
                        int x = Convert.ToInt32(m[0].Trim());
                        int y = Convert.ToInt32(m[1].Trim());
                        // Range ends are inclusive: with '10-20', both 10 and 20 are members.
                        if (v >= x && v <= y)
                        {
                            b = true;
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // Single items are compared as text after trimming. An item such as '007' does
                    // not equal 7, because v.ToString() gives '7'.
                    if (String.Compare(n.Trim(), v.ToString()) == 0)
                    {
                        b = true;
                        break;
                    }
                }
            }

            // Only '!=' inverts the membership result. '=' and any unrecognised operand return it
            // unchanged.
            if (o == "!=")
            {
                return !b;
            }
            return b;
        }

        /// <summary>
        /// Int64 version of the list and range comparison, with the same rules as the int overload.
        /// Without a dictionary entry it falls back to c.IntValue, not a 64-bit field.
        /// </summary>
        protected bool IsMatch(GenericComplexCriteria c, Int64 v)
        {
            string o = c.Operand;
            string k = KeyValueDictionary.Get(c.StringValue);
            string[] a = k == null ? new[] { c.IntValue.ToString() } : k.Split(',');

            if (o == "<" || o == "<=" || o == ">" || o == ">=")
            {
                Int64 min = 0;
                Int64 max = 0;
                bool seen = false;
                foreach (string n in a)
                {
                    // Splitting on '-' also splits a negative number, so an item such as '-5'
                    // produces an empty first part and is skipped when parsing.
                    string[] m = n.Split('-');
                    if (m.Length == 2)
                    {
                        try
                        {
                            Int64 x = Convert.ToInt64(m[0].Trim());
                            Int64 y = Convert.ToInt64(m[1].Trim());
                            if (x > y)
                            {
                                Int64 i = y;
                                y = x;
                                x = i;
                            }
                            if (!seen)
                            {
                                min = x;
                            }
                            else
                            {
                                min = Math.Min(x, min);
                            }
                            if (!seen)
                            {
                                max = y;
                                seen = true;
                            }
                            else
                            {
                                max = Math.Max(y, max);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            Int64 x = Convert.ToInt64(n);
                            if (!seen)
                            {
                                min = x;
                            }
                            else
                            {
                                min = Math.Min(x, min);
                            }
                            if (!seen)
                            {
                                max = x;
                                seen = true;
                            }
                            else
                            {
                                max = Math.Max(x, max);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // When no item parsed, both bounds stay 0, so relational operands compare v
                // against 0.
                if (min == max)
                {
                    return IsMatch(c, min, v);
                }
                else
                {
                    if (o == "<" || o == "<=")
                    {
                        return IsMatch(c, min, v);
                    }
                    else if (o == ">" || o == ">=")
                    {
                        return IsMatch(c, max, v);
                    }
                }
            }

            bool b = false;
            foreach (string n in a)
            {
                string[] m = n.Split('-');
                if (m.Length == 2)
                {
                    try
                    {
                        Int64 x = Convert.ToInt64(m[0].Trim());
                        Int64 y = Convert.ToInt64(m[1].Trim());
                        // Inclusive range test, as in the int overload.
                        if ((v >= x) && (v <= y))
                        {
                            b = true;
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    if (String.Compare(n.Trim(), v.ToString()) == 0)
                    {
                        b = true;
                        break;
                    }
                }
            }

            if (o == "!=")
            {
                return !b;
            }
            return b;
        }

        /// <summary>
        /// UInt64 version of the list and range comparison. Without a KeyValueDictionary entry,
        /// c.ULongValue alone is used.
        /// </summary>
        protected bool IsMatch(GenericComplexCriteria c, UInt64 v)
        {
            string o = c.Operand;
            string k = KeyValueDictionary.Get(c.StringValue);
            string[] a = k == null ? new[] { c.ULongValue.ToString() } : k.Split(',');
            // For relational operands the list collapses to its lowest bound for '<' and '<=' and
            // its highest bound for '>' and '>='.
            if (o == "<" || o == "<=" || o == ">" || o == ">=")
            {
                UInt64 min = 0;
                UInt64 max = 0;
                bool seen = false;
                foreach (string n in a)
                {
                    string[] m = n.Split('-');
                    if (m.Length == 2)
                    {
                        try
                        {
                            UInt64 x = Convert.ToUInt64(m[0].Trim());
                            UInt64 y = Convert.ToUInt64(m[1].Trim());
                            // Reversed ranges are swapped so that x is always the low end.
                            if (x > y)
                            {
                                UInt64 i = y;
                                y = x;
                                x = i;
                            }
                            if (!seen)
                            {
                                min = x;
                            }
                            else
                            {
                                min = Math.Min(x, min);
                            }
                            if (!seen)
                            {
                                max = y;
                                seen = true;
                            }
                            else
                            {
                                max = Math.Max(y, max);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            UInt64 x = Convert.ToUInt64(n);
                            if (!seen)
                            {
                                min = x;
                            }
                            else
                            {
                                min = Math.Min(x, min);
                            }
                            if (!seen)
                            {
                                max = x;
                                seen = true;
                            }
                            else
                            {
                                max = Math.Max(x, max);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // Equal bounds, including the case where nothing parsed and both stay 0, use a
                // direct comparison.
                if (min == max)
                {
                    return IsMatch(c, min, v);
                }
                else
                {
                    if (o == "<" || o == "<=")
                    {
                        return IsMatch(c, min, v);
                    }
                    else if (o == ">" || o == ">=")
                    {
                        return IsMatch(c, max, v);
                    }
                }
            }

            // Membership test: any inclusive range containing v, or any item textually equal to v,
            // sets b.
            bool b = false;
            foreach (string n in a)
            {
                string[] m = n.Split('-');
                if (m.Length == 2)
                {
                    try
                    {
                        UInt64 x = Convert.ToUInt64(m[0].Trim());
                        UInt64 y = Convert.ToUInt64(m[1].Trim());
                        if ((v >= x) && (v <= y))
                        {
                            b = true;
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    if (String.Compare(n.Trim(), v.ToString()) == 0)
                    {
                        b = true;
                        break;
                    }
                }
            }

            // Only '!=' inverts the membership result.
            if (o == "!=")
            {
                return !b;
            }
            return b;
        }

        /// <summary>
        /// Relational helper for the list comparisons, read as 'v operand t'. Example: t 5, v 3 and
        /// '&lt;' gives true. An unrecognised operand gives false.
        /// </summary>
        protected bool IsMatch(GenericComplexCriteria c, int t, int v)
        {
            string o = c.Operand;
            if (o == "=")
            {
                return v == t;
            }
            else if (o == "!=")
            {
                return v != t;
            }
            else if (o == "<=")
            {
                return v <= t;
            }
            else if (o == ">=")
            {
                return v >= t;
            }
            else if (o == "<")
            {
                return v < t;
            }
            else if (o == ">")
            {
                return v > t;
            }

            return false;
        }

        /// <summary>
        /// Int64 counterpart of the helper above, with the same operand reading and the same false
        /// for unknown operands.
        /// </summary>
        protected bool IsMatch(GenericComplexCriteria c, Int64 t, Int64 v)
        {
            string o = c.Operand;
            if (o == "=")
            {
                return v == t;
            }
            else if (o == "!=")
            {
                return v != t;
            }
            else if (o == "<=")
            {
                return v <= t;
            }
            else if (o == ">=")
            {
                return v >= t;
            }
            else if (o == "<")
            {
                return v < t;
            }
            else if (o == ">")
            {
                return v > t;
            }

            return false;
        }

        /// <summary>
        /// UInt64 counterpart, used by the unsigned list comparison.
        /// </summary>
        protected bool IsMatch(GenericComplexCriteria c, UInt64 t, UInt64 v)
        {
            string o = c.Operand;
            if (o == "=")
            {
                return v == t;
            }
            else if (o == "!=")
            {
                return v != t;
            }
            else if (o == "<=")
            {
                return v <= t;
            }
            else if (o == ">=")
            {
                return v >= t;
            }
            else if (o == "<")
            {
                return v < t;
            }
            else if (o == ">")
            {
                return v > t;
            }

            return false;
        }

        /// <summary>
        /// c.DateTimeValue is compared as a raw tick count against the entry's Ticks, so
        /// DateTimeKind plays no part.
        /// </summary>
        protected bool IsMatch(GenericComplexCriteria c, DateTime v)
        {
            switch (c.Operand)
            {
                case "=":
                    return v.Ticks == c.DateTimeValue;
                case "!=":
                    return v.Ticks != c.DateTimeValue;
                case "<=":
                    return v.Ticks <= c.DateTimeValue;
                case ">=":
                    return v.Ticks >= c.DateTimeValue;
                case "<":
                    return v.Ticks < c.DateTimeValue;
                case ">":
                    return v.Ticks > c.DateTimeValue;
            }
            return false;
        }

        /// <summary>
        /// Compares the current local time with the entry time plus the property's Duration, so the
        /// operands express age. Example: entry at 10:00 with a 30-minute Duration: '&lt;' holds
        /// until 10:30, meaning the entry is younger than 30 minutes, and '&gt;=' holds from 10:30
        /// on.
        /// </summary>
        protected bool IsTimeSpanMatch(GenericComplexCriteria c, DateTime v)
        {
            string o = c.Operand;
            TimeSpan d = c.GenericPropertyModel.Duration;
            // The current time is read once per call, so the result changes from one evaluation to
            // the next even for the same entry.
            DateTime n = DateTime.Now;
            DateTime t = v.AddTicks(d.Ticks);
            if (o == "=")
            {
                return n == t;
            }
            else if (o == "!=")
            {
                return n != t;
            }
            else if (o == "<=")
            {
                return n <= t;
            }
            else if (o == ">=")
            {
                return n >= t;
            }
            else if (o == "<")
            {
                return n < t;
            }
            else if (o == ">")
            {
                return n > t;
            }
            return false;
        }
    }
}
