// Stand-in for the system's own error dialog: shows the page scripts' error message as an alert.
function ShowError(title, message) {
    alert(title + ': ' + message);
}
