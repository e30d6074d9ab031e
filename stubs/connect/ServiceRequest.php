<?php
// Stand-in for the application server: decrypts ENCRYPT with QEKEY as clt.reg.getResponse does,
// and answers, encrypted as clt.reg.encrypt does, with the decrypted request and the machine fields.
function xorKey($text, $key)
{
    $result = '';
    for ($i = 0; $i < strlen($text); $i++)
    {
        $result .= $text[$i] ^ $key[$i % strlen($key)];
    }
    return $result;
}

$key = 'KEY_PREFIX_PLACEHOLDER' . $_POST['QEKEY'];
$reply = 'REQUEST=' . xorKey(base64_decode($_POST['ENCRYPT']), $key);
foreach (array('APPNAME', 'APPVER', 'HDSERIALNO', 'SYSIP', 'OSTYPE', 'MACHINENAME', 'MACADDRESS') as $field)
{
    $reply .= "\n" . $field . '=' . $_POST[$field];
}
echo base64_encode(xorKey($reply, $key));
