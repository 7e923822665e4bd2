/*
 * Defines the user/login request, carrying a login name and a password and answered by
 * LoginResponseDto.
 */
namespace SollaBex.HttpApi.User
{
    using SollaBex.HttpApi.Infrastructure;

    [Route("user/login")]
    public class LoginDto : RequestDtoBase<LoginResponseDto>
    {
        public string Login { get; set; }

        public string Password { get; set; }
    }
}
