/*
 * Result codes for opening files, saving files and solver runs, each an enum in which OK is zero,
 * Unspecified is minus one and every other member takes the next positive number in declaration
 * order.
 */
namespace vibSIM
{
    public static class vibSIMErrors
    {
        
        public enum TOpenFileResult
        {
            Unspecified = -1,
            OK = 0,
            /// <summary>
            /// NotFound is 1, so inserting a member here shifts the numeric values of every member
            /// after it.
            /// </summary>
            NotFound,
            ReadError,
            NoData,
            NoProject,
            AccessDenied,
            UserNotAuthorized,
            IOError,
            UnknownExtension,
            VersionConflict
        }
        
        public enum TSaveFileResult
        {
            Unspecified = -1,
            OK = 0,
            FileNameInvalid,
            AccessDenied,
            UserNotAuthorized,
            WriteError,
            ProjectEmpty,
            UnknownExtension
        }
        
        public enum TSolverStatus
        {
            Unspecified = -1,
            OK = 0,
            Pending,
            SolverNotRunning,
            SolverPathMissing,
            FileWriteError,
            SolverStartFailed,
            SolverTerminatedByUser,
            NoConvergence,
            AccuracyLimit
        }
    }
}
