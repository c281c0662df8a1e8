/*
 * Builds UI Toolkit documents for one visual tree asset. Each Create makes an empty game object
 * named after the asset, parents it under the UI root, adds a UIDocument through the container,
 * and assigns the asset and panel settings. The shared style sheet is added to the panel's visual
 * tree only on the first Create, tracked by a flag on this factory instance.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Factories
{
  public class UIDocumentFactory : IFactory<UIDocument>
  {
    private readonly DiContainer _container;
    private readonly Transform _uiParent;
    private readonly PanelSettings _panelSettings;
    private readonly VisualTreeAsset _visualTreeAsset;
    private readonly StyleSheet _stylesStyleSheet;
    
    /// <summary>
    /// Set after the first Create; later documents use the same panel settings, so adding the sheet
    /// again is skipped.
    /// </summary>
    private bool _styleSheetAddedToPanel;

    [Inject]
    public UIDocumentFactory(
      DiContainer container,
      Transform uiParent,
      PanelSettings panelSettings,
      VisualTreeAsset visualTreeAsset,
      StyleSheet stylesStyleSheet)
    {
      _container = container;
      _uiParent = uiParent;
      _panelSettings = panelSettings;
      _visualTreeAsset = visualTreeAsset;
      _stylesStyleSheet = stylesStyleSheet;
    }
    
    public UIDocument Create()
    {
      var uiGameObject = _container.CreateEmptyGameObject(_visualTreeAsset.name);
      uiGameObject.transform.parent = _uiParent;
      var uiDocument = _container.InstantiateComponent<UIDocument>(uiGameObject);
      uiDocument.visualTreeAsset = _visualTreeAsset;
      uiDocument.panelSettings = _panelSettings;
      AddStylesStyleSheetToPanel(uiDocument.rootVisualElement.panel);

      return uiDocument;
    }
    
    private void AddStylesStyleSheetToPanel(IPanel panel)
    {
      if (!_styleSheetAddedToPanel)
      {
        panel.visualTree.styleSheets.Add(_stylesStyleSheet);
        _styleSheetAddedToPanel = true;
      }
    }
  }
}
