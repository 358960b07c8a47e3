using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ElraDor.Helper
{
    /// <summary>
    /// This is a HomeWindowSwitcher
    /// </summary>
    public class NotifyMessager : HomeWindowSwitcher
    {
        /// <summary>
        /// The lock is static, so all instances share it while each keeps its own dictionary.
        /// </summary>
        static object thisLock = new object();

        //Token based message passing
        //T, specifies the type of object that will be sent.
        Dictionary<string, List<TokenizedMessage>> message = new Dictionary<string, List<TokenizedMessage>>();

        /// <summary>
        /// Register Message Mechanism.
        /// </summary>
        public void Register<T>(string token, Action<T> message)
        {
            lock (thisLock)
            {
                // Two entries match when they have the same runtime type and the same hash of
                // token plus handler hash, so re-registering one delegate under one key replaces
                // its entry.
                var registeredMessage = new MessageAction<T>(token, typeof(T), message);
                if (this.message.ContainsKey(token))
                {
                    // When nothing matches, tok is null and Remove finds nothing, so the new entry
                    // is simply appended.
                    TokenizedMessage tok = this.message[token].FirstOrDefault((j) => j.Equals(registeredMessage));
                    this.message[token].Remove(tok);
                    this.message[token].Add(registeredMessage);
                }
                else
                {
                    this.message.Add(token, new List<TokenizedMessage>() { registeredMessage });
                }
            }
        }

        /// <summary>
        /// Generate a message passing task
        /// </summary>
        public Task PublishAsync<T>(string token, T parameter)
        {
            // Publish runs on a thread-pool task, so handlers run off the calling thread and their
            // exceptions surface through the returned Task.
            return Task.Factory.StartNew(() => Publish(token, parameter));
        }

        /// <summary>
        /// Sends the message to every class registered for this message type.
        /// </summary>
        /// <typeparam name="T">The type of the message that will be sent.</typeparam>
        /// <param name="token">Token that receivers will filter by, unique token is probably safest.</param>
        /// <param name="parameter">A reference to a parameter that will be passed to every receiver of this message.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when token is null</exception>
        public void Publish<T>(string token, T parameter)
        {
            List<TokenizedMessage> list = null;

            lock (thisLock)
            {
                if (this.message.ContainsKey(token))
                {
                    // The list object itself is kept, not copied; handlers run outside the lock,
                    // so a concurrent Register on the same key can change it during the loop
                    // below.
                    list = this.message[token];
                }
            }

            if (list != null)
            {
                //Critical section close to avoid concurrent access problem
                foreach (var action in list)
                {
                    // Only handlers registered with exactly the same T are invoked; a handler for
                    // a base type or interface is skipped.
                    if (typeof(T) == action.ParameterType)
                    {
                        MessageAction<T> msg = action as MessageAction<T>;
                        msg.Message(parameter);
                    }
                }
            }
        }

        private class TokenizedMessage
        {
            public string Token { get; set; }

            public Type ParameterType { get; set; }

            public TokenizedMessage(string token, Type parameterType)
            {
                Token = token;
                ParameterType = parameterType;
            }
        }

        private class MessageAction<T> : TokenizedMessage
        {
            public Action<T> Message { get; set; }

            public MessageAction(string token, Type parameterType, Action<T> message)
                : base(token, parameterType)
            {
                Message = message;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;

                if (GetType() != obj.GetType())
                    return false;

                int hash = obj.GetHashCode();
                return hash.Equals(GetHashCode());
            }

            public override int GetHashCode()
            {
                // Example: token "a" and handler hash 17 give the hash of "a17".
                return string.Concat(Token, Message.GetHashCode()).GetHashCode();
            }
        }
    }
}
