/*
 * Adapts the static VelteLix.Util.ModelUtil calls to the IModelUtil interface, so callers can work
 * against an injectable instance. Every method forwards its arguments unchanged. The methods that
 * yield a model (Create, Load, Model) wrap it in a new RennetorModelService, while the others
 * return the raw results or nothing.
 */
using Rennetor.LiveLink.Excel.Core.Interfaces;
using VelteLix.Util;

namespace Rennetor.LiveLink.Excel.Core
{
	public class ModelUtility : IModelUtil
	{
		public void Connect(string host, int port)
		{
			ModelUtil.connect(host, port);
		}

		public void Connect(string host, int port, string user, string passWord)
		{
			ModelUtil.connect(host, port, user, passWord);
		}

		/// <summary>
		/// The flag is passed through as is; this class does not hash the password itself.
		/// </summary>
		public void Connect(string host, int port, string user, string passWord, bool passWordIsHashed)
		{
			ModelUtil.connect(host, port, user, passWord, passWordIsHashed);
		}

		/// <summary>
		/// Each call wraps the returned model in a new RennetorModelService; two calls with one tag
		/// give two distinct wrappers.
		/// </summary>
		public IRennetorModelService Create(string tag)
		{
			return new RennetorModelService(ModelUtil.create(tag));
		}

		public void Disconnect()
		{
			ModelUtil.disconnect();
		}

		public IRennetorModelService Load(string modeltag, string filename)
		{
			return new RennetorModelService(ModelUtil.load(modeltag, filename));
		}

		public IRennetorModelService Model(string modeltag)
		{
			return new RennetorModelService(ModelUtil.model(modeltag));
		}

		/// <summary>
		/// Looks the model up by tag on each call and reads its file path directly, without
		/// creating a wrapper.
		/// </summary>
		public string ModelFileName(string tag)
		{
			return ModelUtil.model(tag).getFilePath();
		}

		public string ModelName(string tag)
		{
			return ModelUtil.model(tag).name();
		}

		public void Remove(string tag)
		{
			ModelUtil.remove(tag);
		}

		public void ServerDisplay(string message)
		{
			ModelUtil.serverDisplay(message);
		}

		public void ShowProgress(bool progress)
		{
			ModelUtil.showProgress(progress);
		}

		public void ShowProgress(string filename)
		{
			ModelUtil.showProgress(filename);
		}

		public string[] Tags()
		{
			return ModelUtil.tags();
		}
	}
}
