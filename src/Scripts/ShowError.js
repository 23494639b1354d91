// Shows an error message of the page's scripts.
function ShowError(title, message) {
    alert(title + ': ' + message);
}
