using System;
using System.Linq;
using System.Text.RegularExpressions;
using RallaVik;
using System.Runtime.CompilerServices;

namespace Util {
    /// <summary>
    /// Parses and holds a RENNETOR Multiphysics server host and base path and creates
    /// servers as needed.
    /// </summary>
    public class CsServerLocator {
        private readonly String host;
        private readonly int port;
        private readonly string basePath;
        private readonly bool encryption;

        /// <summary>
        /// host and basePath are never null. basePath is either empty or starts with '/'.
        /// </summary>
        private CsServerLocator(String host, int port, String basePath, bool encryption) {
            if(host == null)
                throw new ArgumentNullException("host");
            if(basePath == null)
                throw new ArgumentNullException("basePath");
            this.host = host;
            this.port = port;
            this.basePath = basePath;
            this.encryption = encryption;
        }

        /// <summary>
        /// Instantiates from serverText, port and encryption.
        /// </summary>
        /// <param name="serverText">of the form host or host/basepath</param>
        /// <param name="port">the port</param>
        /// <param name="encryption">true if encrypted, false otherwise</param>
        public static CsServerLocator of(String serverText, int port, bool encryption) {
            if(serverText == null)
                throw new ArgumentNullException("serverText");
            string text = serverText;
            // Splits at the first '/'. For example "srv/app" gives host "srv" and base path
            // "/app", while "srv" gives base path "".
            String basePath = extractBasePath(ref text);
            var host = text;
            return new CsServerLocator(host, port, basePath, encryption);
        }

        /// <summary>
        /// Instantiates from the standard system properties cs.server (or the deprecated
        /// cs.host) and cs.port and cs.encryption.
        /// </summary>
        /// <returns>null if any of the required properties are missing</returns>
        public static CsServerLocator fromSystemProperties() {
            // cs.server takes precedence. cs.host is read only when cs.server is not set.
            String serverText = SystemUtil.GetProperty("cs.server");
            if(serverText == null) {
                serverText = SystemUtil.GetProperty("cs.host");
            }
            String portText = SystemUtil.GetProperty("cs.port");
            // Encryption is on whenever cs.encryption is set, whatever its value, even "false".
            var encryption = SystemUtil.GetProperty("cs.encryption") != null;

            if(serverText == null || portText == null) {
                return null;
            } else {
                // A non-numeric cs.port makes Int32.Parse throw instead of returning null.
                return of(serverText, Int32.Parse(portText), encryption);
            }
        }

        public String getServerText() {
            // We don't really hide the indivudual pieces of information because of backward compatibility reasons.
            return host + basePath;
        }

        public String getHost() {
            return host;
        }

        public int getPort() {
            return port;
        }

        public bool getEncryption() {
            return encryption;
        }

        public Uri getHttpBaseUri() {
            var path = basePath;

            if(!path.EndsWith("/")) {
                path += "/";
            }

            if(port == ((encryption) ? 443 : 80)) {
                return new Uri((encryption ? "https://" : "http://") + host + path);
            } else {
                return new Uri((encryption ? "https://" : "http://") + host + ":" + port + path);
            }
        }

        public Uri getWebsocketUri() {
            var path = basePath;

            if(!path.EndsWith("/")) {
                path += "/";
            }

            if(port == ((encryption) ? 443 : 80)) {
                // The same port rule as the HTTP address, with the websocket path appended after
                // the base path, which always ends in '/'.
                return new Uri((encryption ? "wss://" : "ws://") + host + path + "webbridge/websocket");
            } else {
                return new Uri((encryption ? "wss://" : "ws://") + host + ":" + port + path + "webbridge/websocket");
            }
        }

    /// <summary>
        /// Text suitable for the server location status display.
        /// </summary>
        public String getStatusBarText() {
            if (basePath == "") {
                // This display doesn't look good with no base path so don't print a colon if there are no path.
                return host + " : " + port.ToString();
            }
            // With a base path the result looks like "h:2036/app". Without one it is "h : 2036".
            return host + ":" + port.ToString() + basePath;
        }

        private static String extractBasePath(ref String host) {
            // The pattern always matches, including an empty string, so the exception branch is
            // never reached for non-null input.
            var regex = new Regex("^([^/]*)(.*)$", RegexOptions.None);
            var match = regex.Match(host);
            if(match.Success) {
                host = match.Groups[1].Value;
                return match.Groups[2].Value;
            } else {
                throw new ArgumentException("Internal error: Failed to parse host and base path in " + host);
            }
        }
    }
}
