/*
 * The identity form that PostMgr.FixUserAuthenticationUser posts as a JSON body to
 * User/Authentication: the same fields as the form PostMgr.DeleteUser names for that endpoint.
 */
public class UserAuthenticationData
{
    public string UsersType = string.Empty;
    public string FullName = string.Empty;
    public string Email = string.Empty;
    public string IDNumber = string.Empty;
    public string IDType = string.Empty;
    public string Education = string.Empty;
    public string Province = string.Empty;
    public string City = string.Empty;
    public string Block = string.Empty;
    public string School = string.Empty;
}
