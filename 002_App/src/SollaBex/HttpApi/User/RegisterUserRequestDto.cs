/*
 * Defines the user/register request with an email and a password; it is answered with the same
 * LoginResponseDto type that login uses.
 */
namespace SollaBex.HttpApi.User
{
    using SollaBex.HttpApi.Infrastructure;

    [Route("user/register")]
    public class RegisterUserRequestDto : RequestDtoBase<LoginResponseDto>
    {
        public RegisterUserRequestDto()
        {
        }

        public RegisterUserRequestDto(string email, string password)
        {
            this.Email = email;
            this.Password = password;
        }

        public string Email { get; set; }

        public string Password { get; set; }
    }
}
