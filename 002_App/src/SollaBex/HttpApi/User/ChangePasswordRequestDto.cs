/*
 * Defines the user/set-password request, which sends the current and the new password and is
 * answered with a bool.
 */
namespace SollaBex.HttpApi.User
{
    using SollaBex.HttpApi.Infrastructure;

    [Route("user/set-password")]
    public class ChangePasswordRequestDto : RequestDtoBase<bool>
    {
        public ChangePasswordRequestDto()
        {
        }

        /// <summary>
        /// Both values are stored exactly as given; nothing is checked here.
        /// </summary>
        public ChangePasswordRequestDto(string oldPassword, string newPassword)
        {
            this.OldPassword = oldPassword;
            this.NewPassword = newPassword;
        }

        public string OldPassword { get; set; }

        public string NewPassword { get; set; }
    }
}
