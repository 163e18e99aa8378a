/*
 * Declares an internal OSLayer class whose only member is an empty public constructor.
 */
namespace MivoNo.UserControls.WPF.Print.Classes
{
    using System.Management;
    using System.Net.NetworkInformation;

    internal class OSLayer
    {

        #region Constructors (1)

        /// <summary>
        /// OSLayer
        /// </summary>
        public OSLayer()
        {
           
        }
        #endregion Constructors

    }
}
