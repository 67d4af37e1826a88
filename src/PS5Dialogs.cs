/*
 * Holds the dialog entry points called through PS5Main; every method here has an empty body.
 */
using UnityEngine;

// PS5 ダイアログ処理
public class PS5Dialogs
{
	public void Initialize()
	{
	}

	public void Update()
	{
	}

	public void OpenBrowseCategoryDialog()
	{
	}

	public void OpenBrowseCategoryDialogByLabel(string categoryLabel)
	{
	}

	public void OpenBrowseProductDialog(string productLabel)
	{
	}
}
