// The functions the Velsarel controls and skins call: dialogs, choosing a category or a picture
// for the page that opened the dialog, and the picture list of the info-detail editor.
function field(doc, id) { return doc.querySelector('[id$="' + id + '"]'); }

function openDialog(url) { window.open(url, 'dialog', 'width=720,height=600,scrollbars=yes'); }

// SelectCategory: the new category goes under path.
function ChooseCategory(id, path, name) {
  var d = window.opener.document;
  field(d, 'CategoryValue').value = path;
  d.getElementById('ParentName').innerHTML = name;
  window.close();
}

// SelectInfoCategory: the info goes into category id, filed under path.
function ChooseInfoCategory(id, path, name) {
  var d = window.opener.document;
  field(d, 'CategoryValue').value = id;
  var top = field(d, 'TopCategoryValue');
  if (top) top.value = path;
  var shown = field(d, 'InfoCategory') || field(d, 'CategoryName');
  shown.value = name;
  window.close();
}

// Picture dialogs: "PictureId,url" picks the picture of an info or category;
// ",PictureId,,url," adds a picture to the detail page being edited.
function Select(value) {
  var w = window.opener, d = w.document;
  if (value.charAt(0) == ',') {
    var tx = field(d, 'TxField');
    tx.value = tx.value == '' ? value : tx.value + '|' + value;
    w.OnloadPic();
  } else {
    var i = value.indexOf(',');
    field(d, 'PictureUrlValue').value = value.substring(0, i);
    field(d, 'PictureUrl').value = value.substring(i + 1);
    var img = field(d, 'Picture');
    if (img) img.src = value.substring(i + 1);
  }
  window.close();
}

// Shows the detail page's pictures (TxField: ",PictureId,Id,url,title|...") with a title box each;
// the boxes come last picture first, the order the editor reads the posted PictureTitle values in.
function OnloadPic() {
  var tx = field(document, 'TxField'), list = document.getElementById('piclist');
  if (!tx || !list) return;
  list.innerHTML = '';
  if (tx.value == '') return;
  var items = tx.value.split('|');
  for (var i = items.length - 1; i >= 0; i--) {
    var parts = items[i].split(',');
    var div = document.createElement('div');
    var img = document.createElement('img');
    img.src = parts[3]; img.width = 80;
    var title = document.createElement('input');
    title.name = 'PictureTitle'; title.value = parts[4] || '';
    div.appendChild(img); div.appendChild(title);
    list.appendChild(div);
  }
}
