/*
 * Wraps one chat message for display, exposing its text and creation time as strings. Whenever the
 * message's creation time or id changes, it raises change notifications so bound views refresh.
 */
using Guilds.Models.Messages;
using Guilds.Parsing;

namespace Guilds.Views
{
    internal class MessageElementViewModel : ViewModelBase
    {
        private Message _message;

        public MessageElementViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public string Text => _message.ToString();

        public string CreationTime => _message.Lifetime.CreationTime.ToString();

        public Message Message
        {
            get { return _message; }
            set
            {
                // Bindings on the previous message are released before the new one is bound, so a
                // reassigned view model no longer reacts to the old message.
                if (_message != null)
                {
                    Binder.Release(_message);
                }
                _message = value;
                PropertyChanged(() => Text);
                PropertyChanged(() => CreationTime);
                Binder.BindProperty(_message, p => p.Lifetime.CreationTime, (oldValue, newValue) => PropertyChanged(() => CreationTime));
                // Text comes from the message's ToString, and it is refreshed when the Id changes,
                // not when other fields change.
                Binder.BindProperty(_message, p => p.Id, (oldValue, newValue) => PropertyChanged(() => Text));
            }
        }
    }
}
