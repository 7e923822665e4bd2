/*
 * Response returned to both login and registration requests, holding a user id, a session token,
 * an admin flag and a success flag.
 */
namespace SollaBex.HttpApi.User
{
    public class LoginResponseDto
    {
        public LoginResponseDto()
        {
        }

        /// <summary>
        /// Only this constructor sets Success to true; the parameterless one leaves it false until
        /// it is set.
        /// </summary>
        public LoginResponseDto(int userId, string sessionToken, bool isAdmin)
        {
            this.UserId = userId;
            this.SessionToken = sessionToken;
            this.IsAdmin = isAdmin;
            this.Success = true;
        }

        public int UserId { get; set; }

        public bool Success { get; set; }

        public string SessionToken { get; set; }

        public bool IsAdmin { get; set; }
    }
}
