/*
 * Turns a caught exception into a failed Outcome that carries a DataException, so callers get a
 * typed error kind and a message for the user. The checks run in a fixed order and the first match
 * wins. Most compare exact types, so subclasses of those types fall through to the final generic
 * error.
 */
using Renrazo.Server.Error;
using Renrazo.Utilities;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Renrazo
{
    public static class ExceptionExtension
    {
        //RINVIA DATAEXCEPTION
        public static Outcome<T, DataException> ReturnDataException<T>(this Exception e)
        {
            //connessione (internet non funzionante, verifica utente)
            if (e.GetType() == typeof(HttpRequestException))
            {
                // The HttpRequestException is not kept. A new InternetConnectionException becomes
                // the inner exception, and its message gets the prefix "Oops! ".
                var nointernet = new InternetConnectionException("Internet is not working properly");

                return new Outcome<T, DataException>(new DataException(DataException.Types.nointernet, "Oops! " + nointernet.Message, nointernet));
            }

            //remote err
            if (e.GetType() == typeof(RemoteException))
            {
                // The exact type check above means this cast cannot give null.
                return new Outcome<T, DataException>(DataException.FromRemoteException(e as RemoteException));
            }

            //null reference err
            if (e.GetType() == typeof(NullReferenceException))
            {
                return new Outcome<T, DataException>(new DataException(DataException.Types.invalidData, "Errore dati errati"));
            }

            //json deserialize err
            if (e is JsonException)
            {
                // Unlike the other checks, `is` also matches any exception derived from
                // JsonException.
                return new Outcome<T, DataException>(new DataException(DataException.Types.invalidData, "Errore dati"));
            }

            if (e.GetType() == typeof(TimeoutException))
            {
                return new Outcome<T, DataException>(new DataException(DataException.Types.timedOut, "Errore di connessione (timed out)"));
            }

            if (e.GetType() == typeof(TaskCanceledException))
            {
                return new Outcome<T, DataException>(new DataException(DataException.Types.canceled, "Operazione cancellata"));
            }

            //SOCKET TIMEOUT
            if (e.GetType().FullName == "Java.Net.SocketTimeoutException")
            {
                // A Java socket timeout maps to generic, while TimeoutException above maps to
                // timedOut.
                return new Outcome<T, DataException>(new DataException(DataException.Types.generic, "Errore di connessione"));
            }

            //SOCKET CANCEL TASK
            if (e.GetType().FullName == "Java.Net.SocketException")
            {
                return new Outcome<T, DataException>(new DataException(DataException.Types.canceled, "Richiesta cancellata"));
            }

            if (e.GetType().FullName == "Java.Net.ProtocolException")
            {
                // Here the Outcome holds a null error instead of a DataException.
                return new Outcome<T, DataException>((DataException)null);
            }

            // Any unmatched exception ends here as a generic connection error.
            return new Outcome<T, DataException>(new DataException(DataException.Types.generic, "Errore di connessione"));
        }
    }
}
