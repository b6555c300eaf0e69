/*
 * Holds an email and password pair, fixed at construction, which TokenDataProvider posts to obtain
 * a token.
 */
namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO
{
    public class CredentialsDto
    {
        public string Email { get; private set; }
        public string Pass { get; private set; }

        public CredentialsDto(string eMail, string pass)
        {
            this.Email = eMail;
            this.Pass = pass;
        }
    }
}
