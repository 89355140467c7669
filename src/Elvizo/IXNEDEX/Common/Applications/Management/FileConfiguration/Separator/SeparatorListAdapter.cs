using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Spring.Context;
using Spring.Objects.Factory;

using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.Utilities;
using Elvizo.IXNEDEX.Managers.Help;
using Elvizo.ESDCommonUI;

using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Delimiter;
using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Record;
using Elvizo.IXNEDEX.Common.Applications.Management.Properties;


// The separator type is named under its former root; the alias points that name at its namespace.
using ESD = Elvizo.IXNEDEX;
// The list dialog is the host's editor dialog, whose event and result types have plug-in SDK twins.
using CommonEditorEventArg = Elvizo.ESDCommonUI.CommonEditorEventArg;
using EditorResult = Elvizo.ESDCommonUI.EditorResult;
using EditorButtons = Elvizo.ESDCommonUI.EditorButtons;
using EditorButton = Elvizo.ESDCommonUI.EditorButton;

namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator
{

	/// <summary>
	/// Adapter that provides "outside" access to Delimiter/Separator.
	/// </summary>
	public class SeparatorListAdapter
	{
		private CommonEditorDialog						listDialog;
		private CommonEditorDialogFactory				dialogFactory;
		private SeparatorConstants.SeparatorType		separatorType;
		private IPlugInView								view;
		private ISeparatorProvider						model;
		private ISeparatorProvider						specificModel;
		private ESD.Common.Applications.Management.FileConfiguration.Separator.Separator		selectedSeparator;

		#region - constructor -
		/// <summary>
		/// Each constructor sets only one source: a separator type, or a specific provider. When a
		/// specific provider is given, it takes priority over the type in CreateModel.
		/// </summary>
		public SeparatorListAdapter(SeparatorConstants.SeparatorType separatorType)
		{
			this.separatorType = separatorType;
			Initialize();
		}

		public SeparatorListAdapter(ISeparatorProvider specificModel)
		{
			this.specificModel = specificModel;
			Initialize();
		}
		#endregion

		#region - props -
		public ESD.Common.Applications.Management.FileConfiguration.Separator.Separator[] Separators
		{
			get
			{
				// The model is set by Refresh, GetSeparators or ShowDialog; reading this before
				// any of them throws, because the model is still null.
				return model.GetAllSeparators();
			}
		}

		public ESD.Common.Applications.Management.FileConfiguration.Separator.Separator     Selected
		{
			get
			{
				return this.selectedSeparator;
			}
		}
		#endregion

		/// <summary>
		/// With returnAvailable true, this returns the separators that the client encoding can
		/// represent; with false, it returns the ones it cannot. An unknown encoding name yields an
		/// empty array.
		/// </summary>
		public ESD.Common.Applications.Management.FileConfiguration.Separator.Separator[] GetSeparators(string desiredEncoding, bool returnAvailable)
		{
			//// Returns valid or invalid Delimiters given Client File encoding
			//// Set returnAvailable to FALSE to return invalid Delimiters

			//// NOTE:	All encodings supported are one byte in length
			////			Therefore, the following check will work for now
			////			But, if encoding of two bytes is added, then
			////			the source Separator/Delimiter HEX need to be examined
			////			and compared with the target Encoding
			Refresh();
			ESD.Common.Applications.Management.FileConfiguration.Separator.Separator[] allSeparators = this.model.GetAllSeparators();
			List<ESD.Common.Applications.Management.FileConfiguration.Separator.Separator> validSeparators = new List<ESD.Common.Applications.Management.FileConfiguration.Separator.Separator>();

			bool encodingFound = false;	

			// The client encoding name is mapped through ClientCodingDictionary and matched
			// case-insensitively against the system encodings. The exception fallback makes
			// GetBytes throw on any character that cannot be represented, instead of silently
			// substituting one.
			foreach (Encoding encoding in Encoding.GetEncodings().Where(encodingInfo => ServiceFacade.ClientCodingDictionary[desiredEncoding].Equals(encodingInfo.Name, StringComparison.CurrentCultureIgnoreCase)).
				Select(encodingInfo => Encoding.GetEncoding(encodingInfo.Name, new EncoderExceptionFallback(), new DecoderExceptionFallback())))
			{
				encodingFound = true;

				foreach (ESD.Common.Applications.Management.FileConfiguration.Separator.Separator separator in allSeparators)
				{
					bool hasEncoding = false;
					try
					{
						encoding.GetBytes(separator.UnicodeValues);
						hasEncoding = true;
					}
					catch (EncoderFallbackException)
					{
					}

					// True when the test result matches the requested kind of list.
					if ( (hasEncoding && returnAvailable ) || ( !hasEncoding && !returnAvailable ) )
					{
						validSeparators.Add(separator);
					}
				}
			}


			if ( !encodingFound )
			{
				// An empty array rather than null when no system encoding matched.
				return new ESD.Common.Applications.Management.FileConfiguration.Separator.Separator[0];
			}

			return validSeparators.ToArray();
		}

		public void Refresh()
		{
			this.model = CreateModel();
		}

		public void ShowDialog()
		{
			if (this.listDialog == null)
			{
				SetupDialog();
			}

			RefreshInternal();

			this.listDialog.ShowDialog();
		}

		public void Dispose()
		{
			if (this.listDialog != null)
			{
				listDialog.ButtonClicked -= new CommonEditorDialog.CommonEditorEventHandler(this.listDialog_ButtonClicked);
			}
			// The dialog itself is not disposed here; only the event handler is detached and the
			// view is disposed.
			IDisposable disposable = this.view as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			this.view = null;
			this.model = null;
		}

		private bool IsSeparatorAvailable(string hex, ESD.Common.Applications.Management.FileConfiguration.Separator.Separator[] separators)
		{
			bool found = false;
			foreach (ESD.Common.Applications.Management.FileConfiguration.Separator.Separator separator in separators)
			{
				// An ordinal, case-sensitive comparison, so the hex case must match what the
				// separators store.
				found = separator.UnicodeValuesHex.Equals(hex);
				if (found)
				{
					break;
				}
			}
			return found;
		}

		/// <summary>
		/// GetBytes is called on the characters that the hex string encodes, four digits each. Only
		/// the first matching encoding is tested. A null or empty argument returns false.
		/// </summary>
		public bool ExistsInEncoding(string unicodeValueHex, string desiredEncoding)
		{
			//// Returns False if the Unicode Char is NOT 
			////	in the desiredEncoding
			//// Returns True if Unicode Char is in the desiredEncoding 

			//// NOTE:	All encodings supported are one byte in length
			////			Therefore, the following check will work for now
			////			But, if encoding of two bytes is added, then
			////			the source Separator/Delimiter HEX need to be examined
			////			and compared with the target Encoding
			if (!string.IsNullOrEmpty(unicodeValueHex))
			{
				foreach (Encoding encoding in Encoding.GetEncodings().Where(encodingInfo => ServiceFacade.ClientCodingDictionary[desiredEncoding].Equals(encodingInfo.Name, StringComparison.CurrentCultureIgnoreCase)).
					Select(encodingInfo => Encoding.GetEncoding(encodingInfo.Name, new EncoderExceptionFallback(), new DecoderExceptionFallback())))
				{
					try
					{
						encoding.GetBytes(new ESD.Common.Applications.Management.FileConfiguration.Separator.Separator { UnicodeValuesHex = unicodeValueHex }.UnicodeValues);
						return true;
					}
					catch (EncoderFallbackException)
					{
						return false;
					}
				}
			}

			return false;
		}

		public bool IsSeparatorAvailable(string selectedSeparatorUnicodeValueHex)
		{
			return IsSeparatorAvailable(selectedSeparatorUnicodeValueHex, this.Separators);
		}

		public bool IsSeparatorValid(string selectedSeparatorUnicodeValueHex, string desiredEncoding)
		{
			// This is the same as the encoding-aware IsSeparatorAvailable overload.
			return IsSeparatorAvailable(selectedSeparatorUnicodeValueHex, desiredEncoding);
		}

		public bool IsSeparatorAvailable(string selectedSeparatorUnicodeValueHex, string desiredEncoding)
		{
			// This reloads the model through GetSeparators before matching.
			ESD.Common.Applications.Management.FileConfiguration.Separator.Separator[] validSeparators = GetSeparators(desiredEncoding, true);

			return IsSeparatorAvailable(selectedSeparatorUnicodeValueHex, validSeparators);
		}

		/// <summary>
		/// Compares Record Separator with Field & Tag Separators
		/// </summary>
		/// <param name="aHex">Source Record Separator</param>
		/// <param name="bHex">Field or Tag Separator</param>
		/// <returns></returns>
		public bool ContainSame(string aHex, string bHex)
		{
			// The hex strings are read as runs of four-digit code units, so a length that is not a
			// multiple of four is rejected. For example, "000D000A" and "000A" share "000A" and
			// return true.
			if (aHex == null || aHex.Length == 0 || aHex.Length%4 != 0)
			{
				return false;
			}

			if ( bHex == null || bHex.Length == 0 || bHex.Length%4 != 0 )
			{
				return false;
			}

			// Upper-casing makes "000a" match "000A".
			aHex = aHex.ToUpper();
			bHex = bHex.ToUpper();

			for ( int ndx = 0; ndx < aHex.Length; ndx += 4 )
			{
				for ( int jdx = 0; jdx < bHex.Length; jdx += 4 )
				{
					if ( aHex.Substring(ndx, 4).Equals(bHex.Substring(jdx, 4)) )
					{
						return true;
					}
				}
			}

			return false;
		}

		#region - private -
		private void Initialize()
		{
			// Attempt to use Spring to wire for us
			IApplicationContext context = ConfigurationManager.GetSection("spring/context") as IApplicationContext;

			if (context != null)
			{

				// Support help topics if available
				dialogFactory = context.GetObject("CommonEditorDialogFactory") as CommonEditorDialogFactory;

			}
			else
			{
				// Without a Spring context, the factory is built without a help manager.
				dialogFactory = new CommonEditorDialogFactory((HelpManager)null);
			}


			view = CreateView();
		}

		private void SetupDialog()
		{
			SeparatorsListControl control = view.Control as SeparatorsListControl; ;
			if (control != null)
			{
				control.DialogFactory = dialogFactory;
			}

			// The dialog is created once and reused by later ShowDialog calls.
			listDialog = dialogFactory.CreateCommonEditorDialog(view.Control, GetTitle(),
				EditorButtons.OK | EditorButtons.Cancel |  EditorButtons.HelpButton,
				EditorButton.OK, EditorButton.Cancel);

			listDialog.ButtonClicked += new CommonEditorDialog.CommonEditorEventHandler(this.listDialog_ButtonClicked);


			// Selected stays null until the user confirms with OK.
			this.selectedSeparator = null;
		}

		private void RefreshInternal()
		{
			this.model = CreateModel();

			this.view.LoadFromModel((IPlugInModel)model);

			return;
		}

		private void listDialog_ButtonClicked(object sender, CommonEditorEventArg e)
		{
			if (e.ButtonClicked == EditorResult.OK)
			{
				SeparatorsListControl slControl = view.Control as SeparatorsListControl;
				if (slControl != null)
				{
					// A confirmed selection is kept only when the view's control is a
					// SeparatorsListControl.
					selectedSeparator = slControl.Selected;
				}
			}
			else
			{
				// Cancel discards the selection and reloads the model, so the view shows the
				// latest stored values.
				selectedSeparator = null;
				//// Refresh (in order to get the latest values) when the user clicks on Cancel
				//// Previous bug: Latest updates to the form's Selected Records were not being refreshed.
				RefreshInternal();
			}
		}

		private ISeparatorProvider CreateModel()
		{
			if (specificModel != null)
			{
				return specificModel;
			}

			if (this.separatorType.Equals(SeparatorConstants.SeparatorType.FieldSeparator) ||
				this.separatorType.Equals(SeparatorConstants.SeparatorType.TagSeparator))
			{
				return new DelimiterModel();
			}

			if (this.separatorType.Equals(SeparatorConstants.SeparatorType.RecordSeparator))
			{
				return new RecordModel();
			}

			if (this.separatorType.Equals(SeparatorConstants.SeparatorType.TextQualifier))
			{
				return new TextQualifierModel();
			}


			// Null is returned for a type not listed above, which would make later model calls
			// fail.
			return null;
		}

		private IPlugInView CreateView()
		{
			// Every separator type shares the same view.
			return new DelimiterView();
		}

		private string GetTitle()
		{
			if (this.separatorType.Equals(SeparatorConstants.SeparatorType.FieldSeparator))
			{
				return Resources.ManageFieldDelimiters;
			}

			if (this.separatorType.Equals(SeparatorConstants.SeparatorType.RecordSeparator))
			{
				return Resources.ManageEOL;
			}

			if (this.separatorType.Equals(SeparatorConstants.SeparatorType.TagSeparator))
			{
				return Resources.ManageTagDelimiters;
			}

			if (this.separatorType.Equals(SeparatorConstants.SeparatorType.TextQualifier))
			{
				return Resources.ManageTextQualifiers;
			}

			return null;
		}
		#endregion
	}
}
