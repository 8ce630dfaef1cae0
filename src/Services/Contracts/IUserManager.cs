namespace PrideRel.Services.Contracts
{
    /// <summary>The signed-in users kept on the device.</summary>
    public interface IUserManager
    {
    }
}
