namespace form
{
	/// <summary>
	/// Builds the editable (Sub) form of each form editor form, as SubFormEx.MakeFormEditor builds
	/// the generated ones; a form without a Sub class is built as generated.
	/// </summary>
	public class SubFormExSub
	{
		/// <summary>
		/// Returns null for Max or any id not listed.
		/// </summary>
		public static SubFormEx MakeFormEditor(SubFormEx.FORM_EDITOR formEditorId)
		{
			switch (formEditorId)
			{
			case SubFormEx.FORM_EDITOR.Itemippai:
				return new SubFormItemippaiSub();
			case SubFormEx.FORM_EDITOR.KaiwaAseru:
				return new SubFormKaiwaAseruSub();
			case SubFormEx.FORM_EDITOR.KaiwaHutsuu:
				return new SubFormKaiwaHutsuuSub();
			case SubFormEx.FORM_EDITOR.KaiwaNikoniko:
				return new SubFormKaiwaNikonikoSub();
			case SubFormEx.FORM_EDITOR.Kuesutogo:
				return new SubFormKuesutogoSub();
			case SubFormEx.FORM_EDITOR.Kuesutogo_kouhan:
				return new SubFormKuesutogo_kouhanSub();
			case SubFormEx.FORM_EDITOR.Monstermax:
				return new SubFormMonstermaxSub();
			case SubFormEx.FORM_EDITOR.OkanegaTarimasen:
				return new SubFormOkanegaTarimasenSub();
			case SubFormEx.FORM_EDITOR.Oooi:
				return new SubFormOooiSub();
			case SubFormEx.FORM_EDITOR.Setumei:
				return new SubFormSetumeiSub();
			case SubFormEx.FORM_EDITOR.Test:
				return new SubFormTest();
			case SubFormEx.FORM_EDITOR.Title:
				return new SubFormTitleSub();
			default:
				return null;
			}
		}
	}
}
