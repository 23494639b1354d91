<%@ Page Language="C#" AutoEventWireup="false" CodeBehind="StorePrint.aspx.cs" Inherits="Store_StorePrint" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Print</title>
    <link href="../CSS/bluestyle.css" rel="stylesheet" type="text/css" />
    <link href="../CSS/StyleReport.css" rel="stylesheet" type="text/css" />
    <link rel="shortcut icon" href="../img/favicon.ico" />
    <link href="../css/EMRPatientRecord.css" rel="stylesheet" type="text/css" />
    <script src="Scripts/ShowError.js" type="text/javascript"></script>
</head>
<body>
    <form id="frmPrintPreview" runat="server">
 <div class="TitleDisplay">
        <span id="spTitle" runat="server">Print Preview</span>
        <img id="imgbtnclose" runat="server" visible="false" alt="Close" title="Close" src="../img/Icon_Close.jpg" style="border: none; cursor: pointer;" />
            </div>
        <div id="PrintAreaDiv" runat="server" style="display: block; color: Black;overflow-y:auto;">
        </div>
         <input type="hidden" id="hidCIN" runat="server" value="" />
    </form>
</body>
</html>
