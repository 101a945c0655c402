/// <summary>
/// What a social sign-in reports about the signed-in user.
/// </summary>
public class LoginData
{
	public string UserID { get; set; }
	public string UserName { get; set; }
	public string AccessToken { get; set; }
	public string Gender { get; set; }
	public string Locale { get; set; }
	public string Birthday { get; set; }
	public string Email { get; set; }
}
