using System.Resources;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;

#region Delegates
/// <summary>
/// A method that has no return value and takes no parameters.
/// </summary>
internal delegate void emptyDelegate();
#endregion
