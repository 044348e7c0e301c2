namespace ServerManagerLibrary
{
    public static class AuditStateTypesExtensions
    {
        /// <summary>
        /// Returns the value of the style in the rtml style sheet.
        /// </summary>
        /// <param name="state">The <see cref="AuditStateTypes"/> to test.</param>
        /// <returns>The value of the style in the rtml style sheet.</returns>
        public static string ImageStyle(this AuditStateTypes state)
        {
            switch (state)
            {
                case AuditStateTypes.New:
                    return "AuditStateNewStyle";
                case AuditStateTypes.Assigned:
                    return "AuditStateAssignedStyle";
                case AuditStateTypes.Rejected:
                    return "AuditStateRejectedStyle";
                case AuditStateTypes.Closed:
                    return "AuditStateClosedStyle";
                case AuditStateTypes.Complete:
                    // Complete maps to a style named "Completed", not "Complete"; the style sheet
                    // key must match this spelling.
                    return "AuditStateCompletedStyle";
            }
            // Any value not matched above, including Complete's neighbours added later, falls back
            // to the New style rather than returning null.
            return "AuditStateNewStyle";
        }
    }
}
