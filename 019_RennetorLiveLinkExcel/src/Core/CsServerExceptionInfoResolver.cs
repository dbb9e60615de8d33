/*
 * Turns a CsServerException into display text: the localised message resource followed by one
 * bulleted line per parameter group, and separately lists the same expressions on their own. Both
 * methods read only Item2 of the first entry in each ParameterPairs group, and skip empty groups,
 * null first entries and empty values, so the two outputs stay in step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using RallaVik;

namespace Rennetor.LiveLink.Excel.Core {
    public class CsServerExceptionInfoResolver : IExceptionInfoResolver {
        readonly ILocalisationResolver _Localisation;

        public CsServerExceptionInfoResolver(ILocalisationResolver localisation) {
            if (localisation == null) {
                throw new ArgumentNullException("localisation");
            }
            _Localisation = localisation;
        }

        public string GetCsServerExceptionMessage(CsServerException ex) {
            // A null or empty resource gives an empty base message, so the result can be the
            // bullet lines alone, e.g. "\n - a+b".
            var message = string.IsNullOrEmpty(ex.MessageResource) ? string.Empty : _Localisation.LocalizeError(ex.MessageResource);
            var extra = new StringBuilder();
            if (ex.ParameterPairs != null && ex.ParameterPairs.Count > 0) {
                foreach (var pairCollection in ex.ParameterPairs) {
                    if (pairCollection.Count > 0 && pairCollection[0] != null && !string.IsNullOrEmpty(pairCollection[0].Item2)) {
                        extra.AppendFormat( "\n - {0}", pairCollection[0].Item2 );
                    }
                }
            }

            if (!string.IsNullOrEmpty(extra.ToString())) {
                message += extra.ToString();
            }

            return message;
        }

        /// <summary>
        /// Returns an empty list, not null, when there are no usable expressions.
        /// </summary>
        public IEnumerable<string> GetErrorExpressions(CsServerException ex) {
            List<string> errorExpressions = new List<string>();

            if (ex.ParameterPairs != null && ex.ParameterPairs.Count > 0) {
                foreach (var pairCollection in ex.ParameterPairs) {
                    if (pairCollection.Count > 0 && pairCollection[0] != null && !string.IsNullOrEmpty(pairCollection[0].Item2)) {
                        errorExpressions.Add( pairCollection[0].Item2 );
                    }
                }
            }

            return errorExpressions;
        }
    }
}
