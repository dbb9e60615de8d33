/*
 * A view contract for a server login form. It holds server, port, user name, password and a
 * remember-password flag, each with a caption. The view stores two callbacks assigned from
 * outside. One is a string-to-string function named for port-number format errors. The other
 * receives the port selection as a string. PortNumberSettings supplies the port choices and
 * PortNumberEnabled switches the port input on or off.
 */
using System;
using System.Collections.Generic;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface IModelConnectView
    {
        Func<string, string> GetPortNumberFormatErrorMessage { get; set; }
        string PasswordLabel { get; set; }
        string ServerGroupLabel { get; set; }
        string UserGroupLabel { get; set; }

        string UserName { get; set; }

        IEnumerable<string> PortNumberSettings { get; set; }
        string PortNumber { get; set; }
        bool PortNumberEnabled { get; set; }
        Action<string> OnPortSelectionChanged { get; set; }
        string TitleLabel { get; set; }
        string ServerLabel { get; set; }
        string PortLabel { get; set; }
        string UsernameLabel { get; set; }

        string Password { get; set; }
        string Server { get; set; }
        bool RememberPassword { get; set; }
        string PortSetting { get; set; }
    }
}
