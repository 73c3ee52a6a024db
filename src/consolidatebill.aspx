<%@ Page Language="C#" Inherits="OP_ConsolidateBill" %>
