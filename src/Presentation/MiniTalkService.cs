/*
 * Looks up the configured text for a message type and passes it to the speech view. It skips the
 * view when the text is null, empty or whitespace.
 */
using Domain;
using Model;
using View;

namespace Presentation
{
	public sealed class MiniTalkService
	{
		private readonly MiniTalkMessageConfig _config;
		private readonly MiniTalkView _view;

		public MiniTalkService(MiniTalkMessageConfig config, MiniTalkView view)
		{
			_config = config;
			_view = view;
		}

		public void Show(MiniTalkMessageType type)
		{
			string message = _config.GetMessage(type);
			if (string.IsNullOrWhiteSpace(message))
			{
				return;
			}

			_view.Show(message);
		}
	}
}
